namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Contains an Article
    /// </summary>
    [Serializable]
    public class Article : BaseClass
    {
        private List<Translation> typeDescriptionList;
        
        private ArticleTranslationList descriptionList;

        private SizeList articleSizeList;

        private NormList normList;

        private ScopeList scopeList;

        private Brand brand;
 
        /// <summary>
        /// The unique id of the article. used by webshop
        /// </summary>
        public int ArticleId { get; set; }

        /// <summary>
        /// The article number.. conatins a number and countrycode 
        /// (Articlecode -> LocalCode) 
        /// </summary>
        public string ArticleCode { get; set; }

        /// <summary>
        /// What is the composition, 65% polyester 35% .....
        /// </summary>
        public string Composition { get; set; }

        /// <summary>
        /// What is the model of the article, 
        /// In Holland a short , Long sleeve, etc
        /// In Sweden A or D line
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The color of the article
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// The filename of the picture
        /// </summary>
        public string ArticleImage { get; set; }

        /// <summary>
        /// The description av the article in the Engine.CurrentLanguage
        /// </summary>
        public string GeneralText { get; set; }

        /// <summary>
        /// The 2D or 3D Url for the article..
        /// </summary>
        public string Info { get; set; }

        /// <summary>
        /// The type id of the article,
        /// Like: Baby Bodies, Shirt, Turtle neck etc....
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// Each list getter creates an empty list on first read, so callers never see null unless
        /// null is assigned.
        /// </summary>
        public List<Translation> TypeDescriptionList
        {
            get { return typeDescriptionList ?? ( typeDescriptionList = new List<Translation>() ); }
            set { typeDescriptionList = value; }
        }

        /// <summary>
        /// Contains a list of the articletranslation
        /// </summary>
        public ArticleTranslationList DescriptionList
        {
            get { return descriptionList ?? ( descriptionList = new ArticleTranslationList() ); }
            set { descriptionList = value; }
        }

        /// <summary>
        /// Contains a list of the articlesize
        /// </summary>
        public SizeList ArticleSizeList
        {
            get { return articleSizeList ?? ( articleSizeList = new SizeList() ); }
            set { articleSizeList = value; }
        }

        /// <summary>
        /// Contains the list of the norms of the article
        /// </summary>
        public NormList NormList
        {
            get { return normList ?? ( normList = new NormList() ); }
            set { normList = value; }
        }
        
        /// <summary>
        /// Contains a list of scopes of the article
        /// </summary>
        public ScopeList ScopeList
        {
            get { return scopeList ?? ( scopeList = new ScopeList() ); }
            set { scopeList = value; }
        }
        
        /// <summary>
        /// Gets or sets the Brand
        /// </summary>
        public Brand Brand
        {
            get { return brand ?? ( brand = new Brand() ); }
            set { brand = value; }
        }

        /// <summary>
        /// The empty contructor used when filling just manually
        /// </summary>
        public Article()
        {
        }

        /// <summary>
        /// And constructor that fills the samefields up that 
        /// it gets in the DataReader
        /// </summary>
        /// <param name="reader"></param>
        public Article( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            ArticleId = CheckDrValue<int>( reader["ArticleID"] );
            ArticleCode = CheckDrValue<string>( reader["ArticleCD"] );
            Composition = CheckDrValue<string>( reader["Composition"] );
            Model = CheckDrValue<string>( reader["Model"] );
            Color = CheckDrValue<string>( reader["Color"] );
            ArticleImage = CheckDrValue<string>( reader["ArticleImage"] );
            // The column is B2btypeID; column names are matched as written in the result set.
            TypeId = CheckDrValue<int>( reader["B2btypeID"] );
            GeneralText = CheckDrValue<string>( reader["generalText"] );
            // Info is optional, so the same reader shape works with or without that column.
            if (columnExists( reader, "info" ))
            {
                Info = CheckDrValue<string>( reader["Info"] );
            }
            // The backing field is set directly, replacing any brand assigned before.
            brand = new Brand( ) { BrandId = CheckDrValue<int>( reader["BrandID"] ), BrandTitle = CheckDrValue<string>( reader["BrandTitle"] ) };
        }
    }
}
