/*
 * Declares reading all literal rows as a reader and writing back one Literal domain object.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface ILiteral
    {
        #region Public Methods
        IDataReader GetLiteralList();
        void UpdateLiteral(Literal item);
        #endregion
    }
}
