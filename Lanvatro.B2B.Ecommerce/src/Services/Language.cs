/*
 * Returns all languages by mapping each row of the data layer's reader through GetList.
 */
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Language : BaseManager
    {
        public static LanguageList GetLanguageList()
        {
            return BaseManager.GetList<LanguageList, Domain.Language>(Engine.Instance().LanguageInstance().GetLanguageList());
        }
        #region private methods

        #endregion
    }
}
