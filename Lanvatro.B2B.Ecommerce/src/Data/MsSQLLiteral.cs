/*
 * Reads all literals as an open reader and updates one literal, keyed by literal id and language
 * id, with its code and value.
 */
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Interfaces;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLLiteral : ILiteral
    {
        public IDataReader GetLiteralList()
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspLiteral_Get"))
            {
                return proc.ExecuteReader();
            }
        }

        public void UpdateLiteral(Literal item)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspLiteral_Update"))
            {
                proc.AddParameter("@LiteralId", ParameterDirection.Input, item.LiteralId);
                proc.AddParameter("@LanguageId", ParameterDirection.Input, item.LanguageId);
                proc.AddParameter("@Code", ParameterDirection.Input, item.Code, 50);
                // A size of -1 sends the value as varchar(max), so long texts are not cut, unlike
                // the 50-character code.
                proc.AddParameter("@Value", ParameterDirection.Input, item.Value, -1);

                proc.ExecuteNonQuery();
            }
        }
    }
}
