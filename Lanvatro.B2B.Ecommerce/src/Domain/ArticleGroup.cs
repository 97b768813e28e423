/*
 * Describes an article group read from a data reader row. FillProperties copies only the id and
 * code. DescriptionList starts empty, and callers must fill it themselves.
 */
namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    public class ArticleGroup : BaseClass
    {
        private TranslationList descriptionList;

        public int ArticleGroupId { get; set; }

        public string ArticleGroupCode { get; set; }

        public TranslationList DescriptionList
        {
            // Created on first read, and again after null is assigned, so this getter never
            // returns null.
            get { return descriptionList ?? ( descriptionList = new TranslationList() ); }
            set { descriptionList = value; }
        }

        public ArticleGroup()
        {
        }

        public ArticleGroup( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            ArticleGroupId = CheckDrValue<int>( reader["ArticleGroupId"] );
            ArticleGroupCode = CheckDrValue<string>( reader["ArticleGroupCode"] );
        }
    }
}
