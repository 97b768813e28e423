namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System;
    using System.Data;

    [Serializable ]
    public class Customer : BaseClass
    {
        /// <summary>
        /// Gets or sets the customerLoginId
        /// </summary>
        public int CustomerLoginId { get; set; }

        /// <summary>
        /// Gets or sets the customer's Id
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the customer
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the loginName of the customer
        /// </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// Gets or sets the Email of the customer
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets of sets the language of the customer
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the discount
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// Contructor with empty values
        /// </summary>
        public Customer()
        { }

        /// <summary>
        /// with this contructor you can construct a class with a reader object
        /// </summary>
        public Customer( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            // fill class
            CustomerLoginId = CheckDrValue<int>( reader["CustomerLoginId"] );
            CustomerId = CheckDrValue<int>( reader["CustomerId"] );
            // Name comes from the Co_Name column.
            Name = CheckDrValue<string>( reader["Co_Name"] );
            // LoginName and Email are both read from Co_Email, so they always hold the same value
            // after filling.
            LoginName = CheckDrValue<string>( reader["Co_Email"] );
            Email = CheckDrValue<string>( reader["Co_Email"] );
            Language = CheckDrValue<string>( reader["Cus_Language"] );
            // A DBNull discount becomes 0.
            Discount = CheckDrValue<decimal>( reader["Discount"] );
        }
    }
}
