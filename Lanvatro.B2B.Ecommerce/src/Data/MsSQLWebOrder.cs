using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Lanvatro.B2B.Ecommerce.Data
{
    /// <summary>
    /// Implementation of the IWebOrder with MS SQL
    /// </summary>
    class MsSQLWebOrder : IWebOrder
    {
        /// <summary>
        /// Gets a weborder, by count 
        /// </summary>
        /// <param name="orderId">The order id to search for, (default:0)</param>
        /// <param name="customerLoginId">The loginId of the customer, (default:0)</param>
        /// <param name="processed">The filter for if the orderlist is processed</param>
        /// <param name="deleted">The filter for if the orderlist is deleted</param>
        /// <returns></returns>
        public IDataReader Get(int orderId, int customerLoginId, Enums.eBool processed, Enums.eBool deleted)
        {
            // Each filter is sent only when it narrows the result; an id of zero or less, or Unknown,
            // leaves the parameter out so the procedure's own default applies.
            using (var sp = new StoredProcedure("B2B.uspOrder_Get"))
            {
                if (orderId > 0)
                {
                    sp.AddParameter("@OrderId", ParameterDirection.Input, orderId);
                }

                if (customerLoginId > 0)
                {
                    sp.AddParameter("@CustomerLoginId", ParameterDirection.Input, customerLoginId);
                }

                if (processed != Enums.eBool.Unknown)
                {
                    // Yes maps to true and No to false; Unknown never reaches this line.
                    sp.AddParameter("@Processed", ParameterDirection.Input, processed == Enums.eBool.Yes);
                }

                if (deleted != Enums.eBool.Unknown)
                {
                    sp.AddParameter("@Deleted", ParameterDirection.Input, deleted == Enums.eBool.Yes);
                }

                // The reader is returned from inside the using block, so it must stay readable
                // after the StoredProcedure is disposed; the caller owns and closes it.
                return sp.ExecuteReader();
            }
        }

        /// <summary>
        /// Gets the current order  for a customer
        /// </summary>
        /// <param name="customerLoginId">The customer to get the new order for</param>
        /// <returns></returns>
        public IDataReader GetCurrent(int customerLoginId)
        {
            // Returns a reader the caller must close, as in Get.
            using (var sp = new StoredProcedure("B2B.uspOrder_GetCurrent"))
            {
                sp.AddParameter("@CustomerLoginId", ParameterDirection.Input, customerLoginId);

                return sp.ExecuteReader();
            }
        }

        /// <summary>
        /// Saves the order
        /// </summary>
        /// <returns></returns>
        public int Save(int orderId, int customerLoginId, int customerId, int customerDeliveryAddressId, bool processed, bool deleted)
        {
            using (var sp = new StoredProcedure("B2B.uspOrder_Save"))
            {
                // The id goes in and comes back out, so the value returned is the id the procedure
                // settled on, not necessarily the one passed.
                sp.AddParameter("@OrderId", ParameterDirection.InputOutput, orderId);
                sp.AddParameter("@CustomerLoginId", ParameterDirection.Input, customerLoginId);
                sp.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                sp.AddParameter("@CustomerDeliveryaddressId", ParameterDirection.Input, customerDeliveryAddressId);
                sp.AddParameter("@Processed", ParameterDirection.Input, processed);
                sp.AddParameter("@Deleted", ParameterDirection.Input, deleted);

                sp.ExecuteNonQuery(true);
                // The cast to int fails if the procedure leaves the output parameter as DBNull.
                return (int)sp.OutputParameters["@OrderId"];
            }
        }

        /// <summary>
        /// Deletes a item/article from the order
        /// </summary>
        /// <param name="orderId">The order to delete from</param>
        /// <param name="articleId">The article to delete</param>
        public void DeleteItems(int orderId, int articleId)
        {
            using (var sp = new StoredProcedure("B2B.uspOrderItem_Delete"))
            {
                sp.AddParameter("@OrderId", ParameterDirection.Input, orderId);
                sp.AddParameter("@ArticleId", ParameterDirection.Input, articleId);

                sp.ExecuteNonQuery(true);
            }
        }

        /// <summary>
        /// Get all the items for the order
        /// </summary>
        /// <param name="orderId">The order to get the items for</param>
        /// <returns></returns>
        public IDataReader GetItems(int orderId)
        {
            using (var sp = new StoredProcedure("B2B.uspOrderItem_Get"))
            {
                sp.AddParameter("@OrderId", ParameterDirection.Input, orderId);

                return sp.ExecuteReader();
            }
        }

        /// <summary>
        /// Saves a list of articles to the webserver
        /// </summary>
        /// <param name="orderId">The Order to add to</param>
        /// <param name="articleId">The article to add</param>
        /// <param name="sizeItemList">The artcile sizes including the quantity</param>
        /// <param name="includeLogo">If customs logo will be included</param>
        /// <param name="customerprojectId">The project of the customer to add to the article</param>
        public void Save(int orderId, int articleId, List<SizeItem> sizeItemList, bool includeLogo, int? customerprojectId)
        {
            using (var sp = new StoredProcedure("B2B.uspOrderItem_Save"))
            {
                sp.AddParameter("@OrderId", ParameterDirection.Input, orderId);
                sp.AddParameter("@ArticleId", ParameterDirection.Input, articleId);
                // The size list travels as a table-valued parameter built from the SizeItem list.
                sp.AddParameter("@SizeList", ParameterDirection.Input, SqlServerHelper.CreateSizeItemDataTable(sizeItemList));
                sp.AddParameter("@IncludeLogo", ParameterDirection.Input, includeLogo);
                // Without a project the parameter is left out, so the procedure's default applies
                // instead of a null.
                if (customerprojectId.HasValue)
                {
                    sp.AddParameter("@CustomerProjectId", ParameterDirection.Input, customerprojectId.Value);
                }

                sp.ExecuteNonQuery(true);
            }
        }

        /// <summary>
        /// Create the order on the middleware system
        /// </summary>
        /// <param name="orderId">The order to push to the middleware system</param>
        /// <returns></returns>
        public Tuple<int, string> CreateOrder( int orderId, string reference, string orderFilePath)
        {
            using (var sp = new StoredProcedure("B2B.uspOrder_Create"))
            {
                sp.AddParameter("@B2BOrderID", ParameterDirection.Input, orderId);
                // Both output parameters start with placeholder values; only what the procedure
                // writes back is read.
                sp.AddParameter("@OrderId", ParameterDirection.InputOutput, 0);
                // The order number output is sized to 255 characters; a longer value from the
                // procedure would be cut to that size.
                sp.AddParameter("@OrderNR", ParameterDirection.InputOutput, string.Empty, 255);
                sp.AddParameter("@Reference", ParameterDirection.Input, reference, 255);
                sp.AddParameter("@OrderFilePath", ParameterDirection.Input, orderFilePath, 255);

                sp.ExecuteNonQuery(true);
                // Item1 is the order id and Item2 the order number as written back by the
                // procedure.
                return new Tuple<int,string>((int)sp.OutputParameters["@OrderId"], sp.OutputParameters["@OrderNR"].ToString());
            }
        }
    }
}
