/*
 * Converts in-memory lists into ADO.NET DataTables with fixed column names and types, using one
 * static builder per list shape. The two id builders add a 1-based sequence column that records
 * each value's position in the input. The size item builder copies three fields per item and adds
 * no sequence. Every builder returns a new table that shares no state with the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce
{
    internal class SqlServerHelper
    {
        #region Creating data tables
        /// <summary>
        /// An empty list yields a table with both columns and no rows, while a null list throws
        /// when the foreach starts.
        /// </summary>
        internal static DataTable CreateIdListDataTable(List<int> lines)
        {
            DataTable dtUpload = new DataTable("idList");

            DataColumn idColumn;
            DataColumn sequenceColumn;

            // Create column objects.
            idColumn = new DataColumn("id", typeof(System.Int32));
            sequenceColumn = new DataColumn("sequence", typeof(System.Int32));

            // Add columns to the DataColumnCollection.
            dtUpload.Columns.Add(idColumn);
            dtUpload.Columns.Add(sequenceColumn);

            // Create new DataRow objects and add to the DataTable.
            DataRow template;
            foreach (int item in lines)
            {
                template = dtUpload.NewRow();

                template["id"] = item;
                // Rows.Count is read before Add, so numbering starts at 1. For [42, 7, 42] the
                // rows are (42,1), (7,2) and (42,3), so duplicates and input order are kept.
                template["sequence"] = dtUpload.Rows.Count + 1;

                dtUpload.Rows.Add(template);
            }

            return dtUpload;
        }

        internal static DataTable CreateIdCodeDataTable(List<string> lines)
        {
            // This uses the same table name and sequence scheme as CreateIdListDataTable, but the
            // value column is a string named Code.
            DataTable dtUpload = new DataTable("idList");

            DataColumn codeColumn;
            DataColumn sequenceColumn;

            // Create column objects.
            codeColumn = new DataColumn("Code", typeof(System.String));
            sequenceColumn = new DataColumn("sequence", typeof(System.Int32));

            // Add columns to the DataColumnCollection.
            dtUpload.Columns.Add(codeColumn);
            dtUpload.Columns.Add(sequenceColumn);

            // Create new DataRow objects and add to the DataTable.
            DataRow template;
            foreach (string item in lines)
            {
                template = dtUpload.NewRow();

                template["Code"] = item;
                template["sequence"] = dtUpload.Rows.Count + 1;

                dtUpload.Rows.Add(template);
            }

            return dtUpload;
        }

        internal static DataTable CreateSizeItemDataTable(List<SizeItem> lines)
        {
            DataTable dtUpload = new DataTable("SizeItemList");

            DataColumn sizeArticleIdColumn;
            DataColumn quantityColumn;
            DataColumn priceColumn;

            // Create column objects.
            sizeArticleIdColumn = new DataColumn("SizeArticleId", typeof(System.Int32));
            quantityColumn = new DataColumn("Quantity", typeof(System.Int32));
            priceColumn = new DataColumn("Price", typeof(System.Decimal));

            // Add columns to the DataColumnCollection.
            dtUpload.Columns.Add(sizeArticleIdColumn);
            dtUpload.Columns.Add(quantityColumn);
            dtUpload.Columns.Add(priceColumn);

            // Create new DataRow objects and add to the DataTable.
            DataRow template;
            // Rows follow list order, and a null item in the list throws when its fields are read.
            foreach (SizeItem item in lines)
            {
                template = dtUpload.NewRow();

                template["SizeArticleId"] = item.SizeArticleId;
                template["Quantity"] = item.Quantity;
                template["Price"] = item.Price;

                dtUpload.Rows.Add(template);
            }

            return dtUpload;
        }
        #endregion
    }
}
