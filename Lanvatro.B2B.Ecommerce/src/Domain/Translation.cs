namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    /// <summary>
    /// Contains a translated description
    /// </summary>
    public class Translation : BaseClass
    {
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the language code
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Empty contructor
        /// </summary>
        public Translation()
        { }

        /// <summary>
        /// Contructor that fills class with reader.
        /// </summary>
        /// <param name="reader"></param>
        public Translation( IDataReader reader )
        {
            FillProperties( reader );
        }

        /// <summary>
        /// Expects Id, LanguageCode and Description columns; a missing column throws instead of
        /// defaulting.
        /// </summary>
        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            Id = CheckDrValue<int>( reader["Id"] );
            LanguageCode = CheckDrValue<string>( reader["LanguageCode"] );
            Description = CheckDrValue<string>( reader["Description"] );
        }
    }
}
