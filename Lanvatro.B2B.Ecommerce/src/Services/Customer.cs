/*
 * Static facade over the customer data layer: loads a customer by login id, checks credentials and
 * looks up an e-mail address.
 */
using System.Collections.Generic;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Customer : BaseManager
    {
        public static Domain.Customer GetCustomer(int customerLoginId)
        {
            return BaseManager.GetObject<Domain.Customer>(Engine.Instance().CustomerInstance().GetCustomer(new List<int>() { customerLoginId }));
        }

        /// <summary>
        /// customerLoginId is passed by ref so the data layer can hand back a login id alongside
        /// the eLoginStatus.
        /// </summary>
        public static Enums.eLoginStatus ValidLogin(ref int customerLoginId, string login, string password)
        {
            return Engine.Instance().CustomerInstance().ValidLogin(ref customerLoginId, login, password);
        }

        public static string GetEmailAddress(int customerId)
        {
            return Engine.Instance().CustomerInstance().GetEmailAddress(customerId);
        }
    }
}
