/*
 * Maps a scope row to its article id, scope id and code, with the ScopeCD column feeding Code.
 * DescriptionList is never filled here, so the caller must add translations.
 */
namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    public class Scope : BaseClass
    {
        private TranslationList descriptionList;

        public int ArticleId { get; set; }

        public int ScopeId { get; set; }

        public string Code { get; set; }

        public TranslationList DescriptionList
        {
            // Recreated whenever the field is null, so callers can add translations without a null
            // check.
            get { return descriptionList ?? ( descriptionList = new TranslationList() ); }
            set { descriptionList = value; }
        }

        public Scope()
        { }

        public Scope( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            ArticleId = CheckDrValue<int>( reader["ArticleId"] );
            ScopeId = CheckDrValue<int>( reader["ScopeId"] );
            Code = CheckDrValue<string>( reader["ScopeCD"] );
        }
    }
}
