/*
 * Returns an open reader over all languages, from one parameterless stored procedure call.
 */
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Interfaces;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLLanguage : ILanguage
    {
        public IDataReader GetLanguageList()
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspLanguage_Get"))
            {
                return proc.ExecuteReader();
            }
        }
    }
}
