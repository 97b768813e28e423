namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System;
    using System.Data;

    /// <summary>
    /// Contains data for both APX / ALBM
    /// </summary>
    [Serializable]
    public class ArticleTranslation : Translation
    {
        /// <summary>
        /// Gets of sets the text used on ALBM
        /// </summary>
        /// <remarks>Can be Null</remarks>
        public string SubTitle { get; set; }

        /// <summary>
        /// Empty contructor
        /// </summary>
        public ArticleTranslation()
        { }

        /// <summary>
        /// Contructor that fills class with reader.
        /// </summary>
        /// <param name="reader"></param>
        public ArticleTranslation( IDataReader reader ): base(reader)
        {
            // The base constructor has already filled Id, LanguageCode and Description; SubTitle
            // is read only when the column is present, else stays null.
            if ( columnExists( reader, "SubTitle" ) )
            {
                SubTitle = CheckDrValue<string>( reader["SubTitle"] );
            }
        }
    }

    public class ArticleTranslationList : BaseList<ArticleTranslation>
    { }
}
