/*
 * Returns an open reader over a customer's delivery addresses, from one stored procedure call
 * keyed by customer id.
 */
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLDeliveryAddress : Lanvatro.B2B.Ecommerce.Interfaces.IDeliveryAddress
    {
        public IDataReader Get(int customerId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspDeliveryAddress_Get"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                return proc.ExecuteReader();
            }
        }
    }
}
