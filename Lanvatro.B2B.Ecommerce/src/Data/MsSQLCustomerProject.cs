/*
 * Returns an open reader over a customer's projects, from one stored procedure call keyed by
 * customer id.
 */
using Lanvatro.B2B.Ecommerce.Interfaces;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    public class MsSQLCustomerProject : ICustomerProject
    {
        public IDataReader Get(int customerId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspCustomerProject_Get"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                return proc.ExecuteReader();
            }
        }
    }
}
