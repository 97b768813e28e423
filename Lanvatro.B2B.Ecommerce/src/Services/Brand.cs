/*
 * Returns a customer's brands by passing the data layer's reader to GetList, which maps each row
 * and closes it.
 */
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Brand : BaseManager
    {
        public static BrandList GetBrandList(int customerId)
        {
            return BaseManager.GetList<BrandList, Domain.Brand>(Engine.Instance().BrandInstance().GetBrandList(customerId));
        }

        #region private methods

        #endregion
    }
}
