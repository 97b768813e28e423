/*
 * Declares a single query that returns all language rows as a data reader.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface ILanguage
    {
        #region Public Methods
        IDataReader GetLanguageList();
        #endregion
    }
}
