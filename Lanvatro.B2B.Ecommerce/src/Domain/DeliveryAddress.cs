namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    /// <summary>
    /// A customer delivery address; its id is the value passed as customerDeliveryAddressId when an
    /// order is saved.
    /// </summary>
    public class DeliveryAddress : BaseClass
    {
        /// <summary>
        ///  Gets or sets the customer id of the address
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the id of the deliveryaddress
        /// </summary>
        public int DeliveryAddressId { get; set; }

        /// <summary>
        /// Get sor sets the delivery address code
        /// </summary>
        public string DeliveryAddressCode { get; set; }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the second name
        /// </summary>
        public string Name2 { get; set; }

        /// <summary>
        /// Gets or sets the address 1
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// Gets of sets the address 2
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// Gets or sets the postalcode
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// Gest or sets the city of the address
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Contructor empty
        /// </summary>
        public DeliveryAddress()
        { }

        /// <summary>
        /// Constructor with the dataReader
        /// </summary>
        /// <param name="reader"></param>
        public DeliveryAddress( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            // The id comes from CustomerDeliveryaddressID, the same column WebOrder reads for its
            // address.
            DeliveryAddressId = CheckDrValue<int>( reader["CustomerDeliveryaddressID"] );
            DeliveryAddressCode = CheckDrValue<string>( reader["DeliveryaddressCD"] );
            CustomerId = CheckDrValue<int>( reader["CustomerID"] );

            // Columns carry the Cud_ prefix; any DBNull field becomes null.
            Name = CheckDrValue<string>( reader["Cud_Name1"] );
            Name2 = CheckDrValue<string>( reader["Cud_Name2"] );
            Address1 = CheckDrValue<string>( reader["Cud_Address1"] );
            Address2 = CheckDrValue<string>( reader["Cud_Address2"] );
            PostalCode = CheckDrValue<string>( reader["Cud_Postcode"] );
            City = CheckDrValue<string>( reader["Cud_City"] );
        }
    }
}
