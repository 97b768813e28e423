/*
 * Reads every literal through GetList and writes one literal back through the data layer's
 * UpdateLiteral.
 */
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Literal : BaseManager
    {
        public static LiteralList GetLiteralList()
        {
            return BaseManager.GetList<LiteralList, Domain.Literal>(Engine.Instance().LiteralInstance().GetLiteralList());
        }

        public static void UpdateLiteral(Domain.Literal item)
        {
            Engine.Instance().LiteralInstance().UpdateLiteral(item);
        }
        #region private methods

        #endregion
    }
}
