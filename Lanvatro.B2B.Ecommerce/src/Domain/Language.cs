/*
 * Maps a language row from a data reader to its id, code and description, with LanguageList as its
 * typed collection.
 */
namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    public class Language : BaseClass
    {
        public int LanguageId { get; set; }

        public string LanguageCode { get; set; }

        public string LanguageDescription { get; set; }

        public Language()
        { }

        public Language( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            // A null reader leaves every property as it was. DBNull or unconvertible columns
            // become 0 or null through CheckDrValue.
            if ( reader == null )
                return;

            LanguageId = CheckDrValue<int>( reader["LanguageId"] );
            LanguageCode = CheckDrValue<string>( reader["LanguageCode"] );
            LanguageDescription = CheckDrValue<string>( reader["LanguageDescription"] );
        }
    }

    public class LanguageList : BaseList<Language>
    { }
}
