/*
 * Customer data access: a table-valued id lookup returning a reader, a login check that passes
 * values back through output parameters, and an e-mail lookup by customer id. The login check
 * depends on StoredProcedure.ExecuteNonQuery copying output values into OutputParameters.
 */
using Lanvatro.B2B.Ecommerce.Interfaces;
using System.Collections.Generic;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLCustomer : ICustomer
    {
        public IDataReader GetCustomer(List<int> idList)
        {
            using (StoredProcedure proc = new StoredProcedure("b2b.uspCustomer_Get"))
            {
                proc.AddParameter("@idList", ParameterDirection.Input, SqlServerHelper.CreateIdListDataTable(idList));
                return proc.ExecuteReader();
            }
        }

        public Enums.eLoginStatus ValidLogin(ref int customerLoginId, string login, string password)
        {
            using (StoredProcedure proc = new StoredProcedure("b2b.uspCustomer_TryLogin"))
            {
                Enums.eLoginStatus status = Enums.eLoginStatus.Unknown;

                // The login id is sent in and read back after execution, so the caller's variable
                // is overwritten through ref.
                proc.AddParameter("@CustomerLoginId", ParameterDirection.InputOutput, customerLoginId);
                proc.AddParameter("@LoginName", ParameterDirection.Input, login, 50);
                proc.AddParameter("@Password", ParameterDirection.Input, password, 50);
                // The status is sent as Unknown, and its returned value is cast back to
                // eLoginStatus.
                proc.AddParameter("@LoginStatus", ParameterDirection.Output, (int) status);
                proc.ExecuteNonQuery();
                // A database NULL in either output would make these casts throw.
                customerLoginId = (int)proc.OutputParameters["@CustomerLoginId"];


                return (Enums.eLoginStatus)proc.OutputParameters["@LoginStatus"];
            }
        }

        public string GetEmailAddress(int customerId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspCustomer_GetEmail"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                // ExecuteScalar returns null when no row comes back, and calling ToString on it
                // would then throw.
                return proc.ExecuteScalar().ToString();
            }
        }
    }
}
