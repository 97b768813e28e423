/*
 * Declares a single query that returns a customer's brand rows as a reader.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface IBrand
    {
        #region Public Methods
        IDataReader GetBrandList(int customerId);
        #endregion
    }
}
