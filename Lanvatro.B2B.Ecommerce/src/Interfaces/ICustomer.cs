/*
 * Declares customer lookups by a list of ids or by one id, plus a login check that returns a
 * status and can write the login id back through its ref parameter.
 */
using System.Collections.Generic;
using System.Data;
using static Lanvatro.B2B.Ecommerce.Enums;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface ICustomer
    {
        #region Public Methods
        IDataReader GetCustomer(List<int> idList);
        eLoginStatus ValidLogin(ref int customerLoginId, string login, string password);
        string GetEmailAddress(int customerId);
        #endregion
    }
}
