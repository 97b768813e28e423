/*
 * Maps a norm row to its article id, norm id and code, with the NormCD column feeding Code.
 * FillProperties leaves DescriptionList untouched, so translations are attached separately.
 */
namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    public class Norm : BaseClass
    {
        private TranslationList descriptionList;

        public int ArticleId { get; set; }

        public int NormId { get; set; }

        public string Code { get; set; }

        public TranslationList DescriptionList
        {
            // Lazily created, so reading it never yields null, even after null is assigned.
            get { return descriptionList ?? ( descriptionList = new TranslationList() ); }
            set { descriptionList = value; }
        }

        public Norm()
        { }

        public Norm( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            ArticleId = CheckDrValue<int>( reader["ArticleId"] );
            NormId = CheckDrValue<int>( reader["NormId"] );
            Code = CheckDrValue<string>( reader["NormCD"] );
        }
    }
}
