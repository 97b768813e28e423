namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    /// <summary>
    /// Holds the Com_ column values: two thresholds and a discount.
    /// </summary>
    public class Company : BaseClass
    {
        /// <summary>
        /// Gets or sets the Threshold Low
        /// </summary>
        public int ThresholdLow { get; set; }

        /// <summary>
        /// Gets or sets the Threshold High
        /// </summary>
        public int ThresholdHigh { get; set; }

        /// <summary>
        /// Gets or sets the Discount price
        /// </summary>
        public decimal DiscountPrice { get; set; }

        /// <summary>
        /// A empty constructor
        /// </summary>
        public Company()
        { }

        /// <summary>
        /// A constructor filling on initialisation
        /// </summary>
        /// <param name="reader"></param>
        public Company( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            // Null or unconvertible values become 0.
            ThresholdLow = CheckDrValue<int>( reader["Com_ThresholdLow"] );
            ThresholdHigh = CheckDrValue<int>( reader["Com_ThresholdHigh"] );
            DiscountPrice = CheckDrValue<decimal>( reader["Com_B2BDiscountPrc"] );
        }
    }
}
