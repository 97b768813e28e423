/*
 * Declares a parameterless query that returns company rows as a data reader.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface ICompany
    {
        #region Public Methods
        IDataReader Get();
        #endregion
    }
}
