/*
 * Returns an open reader from a parameterless stored procedure for company data.
 */
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLCompany : Lanvatro.B2B.Ecommerce.Interfaces.ICompany
    {
        public IDataReader Get()
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspCompany_Get"))
            {
                return proc.ExecuteReader();
            }
        }        
    }
}
