/*
 * Returns a customer's delivery addresses, mapping each row of the data layer's reader through
 * GetList.
 */
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class DeliveryAddress : BaseManager
    {
        public static DeliveryAddressList Get(int customerId)
        {
            return BaseManager.GetList<DeliveryAddressList, Domain.DeliveryAddress>(Engine.Instance().DeliveryAddressInstance().Get(customerId));
        }

        #region private methods

        #endregion
    }
}
