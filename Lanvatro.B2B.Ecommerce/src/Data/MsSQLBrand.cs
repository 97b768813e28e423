/*
 * Returns an open reader over the brands available to a customer, from a single stored procedure
 * call.
 */
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLBrand : Lanvatro.B2B.Ecommerce.Interfaces.IBrand
    {
        public IDataReader GetBrandList(int customerId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspBrand_Get"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                return proc.ExecuteReader();
            }
        }
    }
}
