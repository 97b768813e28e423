namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System;
    using System.Data;

    /// <summary>
    /// The Brand Name of an article,
    /// Articles can contain multible brands
    /// </summary>
    [Serializable]
    public class Brand : BaseClass
    {
        /// <summary>
        /// The Brand Id of the article
        /// </summary>
        public int BrandId { get; set; }

        /// <summary>
        /// The Title/Name of the Brand
        /// </summary>
        public string BrandTitle { get; set; }
 

        /// <summary>
        /// with this contructor you can make an empty class
        /// and fill manual
        /// </summary>
        public Brand()
        { }

        /// <summary>
        /// with this contructor you can contruct the class
        /// and fill it at the same time with a reader
        /// </summary>
        /// <param name="reader">The reader containting the Brand</param>
        public Brand( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            // Expects a BrandID column; the Article mapper builds its Brand without calling this
            // method.
            BrandId = CheckDrValue<int>( reader["BrandID"] );
            BrandTitle = CheckDrValue<string>( reader["BrandTitle"] );
        }
    }
}
