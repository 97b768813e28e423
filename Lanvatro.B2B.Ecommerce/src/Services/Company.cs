/*
 * Fetches the company thresholds and discount through the engine and lets BaseManager map the
 * reader into a Domain.Company.
 */
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Company : BaseManager
    {
        public static Domain.Company Get()
        {
            return BaseManager.GetObject<Domain.Company>(Engine.Instance().CompanyInstance().Get());
        }

        #region private methods

        #endregion
    }
}
