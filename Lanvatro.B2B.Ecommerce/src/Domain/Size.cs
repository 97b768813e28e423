namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System;
    using System.Data;

    /// <summary>
    /// A size of an article
    /// </summary>
    public class Size: BaseClass
    {
        /// <summary>
        /// Gets or sets the Id of the articlesize
        /// </summary>
        public Int32 ArticleSizeId { get; set; }

        /// <summary>
        /// Gets or sets the article Id
        /// </summary>
        public int ArticleId { get; set; }

        /// <summary>
        /// Gets or sets the inventory
        /// </summary>
        public int Inventory { get; set; }

        /// <summary>
        /// Gets or sets the price
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the sizeCode
        /// </summary>
        public string SizeName { get; set; }

        /// <summary>
        /// Filled from the sequence column.
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public Size()
        {}

        /// <summary>
        /// Constructor with reader
        /// </summary>
        /// <param name="reader">The dataReader to fill in</param>
        public Size( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            // Column lookups on IDataReader are case-insensitive when no exact match exists, so
            // lower-case names still resolve.
            ArticleSizeId = CheckDrValue<int>( reader["articleSizeId"] );
            ArticleId = CheckDrValue<int>( reader["articleId"] );
            Inventory = CheckDrValue<int>( reader["inventory"] );
            // A DBNull price becomes 0, not an error.
            Price = CheckDrValue<decimal>(reader["price"]);
            SizeName = CheckDrValue<string>(reader["sizeName"]);
            Sequence = CheckDrValue<int>(reader["sequence"]);
        }
    }
}
