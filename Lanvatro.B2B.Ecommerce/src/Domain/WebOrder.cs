namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System;
    using System.Data;

    public class WebOrder : BaseClass
    {
        private WebOrderLineList lines;

        /// <summary>
        /// Gets or sets the WebOrderId
        /// </summary>
        public int WebOrderId { get; set; }

        /// <summary>
        /// Gets or sets the  CustomerLoginId
        /// </summary>
        public int CustomerLoginId { get; set; }

        /// <summary>
        /// Gets or sets the customerId
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        /// Gets or sets if the order is processed
        /// </summary>
        public bool Processed { get; set; }

        /// <summary>
        /// Gets or sets the customerDeliveryaddressId
        /// </summary>
        public int CustomerDeliveryAddressId { get; set; }

        /// <summary>
        /// Gets or sets the OrderNumber
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the date the order is made
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Gets or sets the total price
        /// </summary>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Gets or sets the discount price
        /// </summary>
        public decimal DiscountPrice { get; set; }

        /// <summary>
        /// Gets or sets the reference
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Gets or sets an list of WebOrderLines
        /// </summary>
        public WebOrderLineList Lines
        {   get{ return lines ?? (lines = new WebOrderLineList() );}
            set { lines = value; }
        }

        /// <summary>
        /// Empty constructor for WebOrder
        /// </summary>
        public WebOrder()
        { }

        /// <summary>
        /// Constructor with a object to fill up
        /// </summary>
        /// <param name="reader">The datareader to get the info from and to fill up</param>
        public WebOrder( IDataReader reader )
        {
            FillProperties( reader );
        }

        /// <summary>
        /// Column names differ from property names: B2BOrderID, Odr_OrderNR and UpdatedAt feed
        /// WebOrderId, OrderNumber and OrderDate.
        /// </summary>
        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            WebOrderId = CheckDrValue<int>( reader["B2BOrderID"] );
            CustomerLoginId = CheckDrValue<int>( reader["CustomerLoginId"] );
            CustomerId = CheckDrValue<int>( reader["CustomerID"] );
            CustomerDeliveryAddressId = CheckDrValue<int>( reader["CustomerDeliveryaddressID"] );
            Processed = CheckDrValue<bool>( reader["B2B_Processed"] );
            OrderNumber = CheckDrValue<string>( reader["Odr_OrderNR"] );
            // OrderDate comes from UpdatedAt, so it holds the last update time; DBNull gives
            // DateTime.MinValue.
            OrderDate = CheckDrValue<DateTime>( reader["UpdatedAt"] );
            TotalPrice = CheckDrValue<decimal>( reader["TotalPrice"] );
            DiscountPrice = CheckDrValue<decimal>( reader["DiscountPrice"] );
            Reference = CheckDrValue<string>( reader["Reference"] );

        }
    }

    public class WebOrderList : BaseList<WebOrder>
    { }

    public class WebOrderLine : BaseClass
    {
        private Article article;

        /// <summary>
        /// Gets or sets the WebOrderlineId
        /// </summary>
        public int WebOrderlineId { get; set; }

        /// <summary>
        /// Gets or sets the WebOrderId
        /// </summary>
        public int WebOrderId { get; set; }

        /// <summary>
        /// Gets or sets the articleID
        /// </summary>
        public int ArticleID { get; set; }

        /// <summary>
        /// Gets or sets the articleSizeId
        /// </summary>
        public int ArticleSizeId { get; set; }

        /// <summary>
        /// Gets or sets the name of the size
        /// </summary>
        public string SizeName { get; set; }

        /// <summary>
        /// Gets or sets the retail price
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the quantity
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets if we include a logo
        /// </summary>
        public bool IncludeLogo { get; set; }

        /// <summary>
        /// Gets or sets the customer project Id
        /// </summary>
        public int CustomerProjectId { get; set; }

        /// <summary>
        /// Gets or sets the article
        /// </summary>
        public Article Article
        {
            get { return article ?? (article = new Article()); }
            set { article = value; }
        }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public WebOrderLine()
        {}

        /// <summary>
        /// A constructor that fill in its values
        /// </summary>
        /// <param name="reader">The reader conatining the values</param>
        public WebOrderLine( IDataReader reader )
        {
            FillProperties( reader );
        }

        /// <summary>
        /// Lines lists are not filled here and the Article stays empty until set separately.
        /// </summary>
        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            WebOrderlineId = CheckDrValue<int>( reader["B2BOrderlineID"] );
            WebOrderId = CheckDrValue<int>( reader["B2BOrderID"] );
            ArticleID = CheckDrValue<int>( reader["ArticleID"] );
            ArticleSizeId = CheckDrValue<int>( reader["ArticleSizeID"] );
            SizeName = CheckDrValue<string>( reader["SizeCD"] );
            // Price is read from Bol_RetailPrice and Quantity from Bol_Quantity.
            Price = CheckDrValue<decimal>( reader["Bol_RetailPrice"] );
            Quantity = CheckDrValue<int>( reader["Bol_Quantity"] );
            IncludeLogo = CheckDrValue<bool>( reader["IncludeLogo"] );
            // A DBNull project id becomes 0, so a line without a project reads as project 0.
            CustomerProjectId = CheckDrValue<int>( reader["CustomerProjectId"] );
        }
    }

    public class WebOrderLineList : BaseList<WebOrderLine>
    { }

    /// <summary>
    /// One size and quantity of an article, as sent in the size list table when an order line is
    /// saved.
    /// </summary>
    public class SizeItem
    {
        /// <summary>
        /// Gets or sets the Id of the size articel
        /// </summary>
        public int SizeArticleId { get; set; }

        /// <summary>
        /// Gets or sets the quantity of that size
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the price
        /// </summary>
        public decimal Price { get; set; }
    }
}
