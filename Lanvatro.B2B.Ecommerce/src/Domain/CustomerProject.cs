namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    /// <summary>
    /// A customer project; its id is the value WebOrderLine.CustomerProjectId carries.
    /// </summary>
    public class CustomerProject : BaseClass
    {
        /// <summary>
        /// Gets or sets the CustomerProjectId
        /// </summary>
        public int CustomerProjectID { get; set; }

        /// <summary>
        /// Gets or sets the CustomerId
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// Gets or sets the ProjectCD
        /// </summary>
        public string ProjectCD { get; set; }


        public CustomerProject()
        { }

        public CustomerProject(IDataReader reader)
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            CustomerProjectID = CheckDrValue<int>( reader["CustomerProjectID"] );
            CustomerID = CheckDrValue<int>( reader["CustomerID"] );
            ProjectCD = CheckDrValue<string>( reader["ProjectCD"] );
        }
    }
}
