namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    public class WebImage : BaseClass
    {
        /// <summary>
        /// Gets or sets a value that indicates if the image is resized
        /// </summary>
        public bool Resized { get; set; }

        /// <summary>
        /// Gets or sets the byte array that represents the image
        /// </summary>
        public byte[] ImageBlob { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public WebImage()
        { }

        /// <summary>
        /// Constructor with filling data
        /// </summary>
        /// <param name="reader">The datareader to read the data from</param>
        public WebImage( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            // A DBNull blob gives null, not an empty array.
            ImageBlob = CheckDrValue<byte[]>( reader["ImageBlob"] );
            // Resized becomes false when the column is DBNull.
            Resized = CheckDrValue<bool>( reader["resized"] );
        }
    }
}
