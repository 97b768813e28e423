/*
 * Declares a single query that returns a customer's delivery address rows as a reader.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface IDeliveryAddress
    {
        #region Public Methods
        IDataReader Get(int customerId);
        #endregion
    }
}
