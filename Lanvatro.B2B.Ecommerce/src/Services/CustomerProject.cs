/*
 * Returns a customer's projects, mapping each row of the data layer's reader to a CustomerProject
 * through GetList.
 */
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public class CustomerProject : BaseManager
    {
        public static CustomerProjectList Get(int customerId)
        {
            return BaseManager.GetList<CustomerProjectList, Domain.CustomerProject>(Engine.Instance().CustomerProjectInstance().Get(customerId));
        }

        #region private methods

        #endregion
    }
}
