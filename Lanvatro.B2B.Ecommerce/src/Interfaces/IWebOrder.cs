/*
 * Declares web order operations. Order headers are read and saved by order and login ids, and
 * items are read, saved per article or deleted. CreateOrder turns an order, a reference and a file
 * path into an int and string pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;
using static Lanvatro.B2B.Ecommerce.Enums;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface IWebOrder
    {
        #region Public Methods
        IDataReader Get(int orderId, int customerLoginId, eBool processed, eBool deleted);
        IDataReader GetCurrent(int customerLoginId);
        int Save(int orderId, int customerLoginId, int customerId, int customerDeliveryAddressId, bool processed, bool deleted);
        Tuple<int, string> CreateOrder(int orderId, string reference, string orderFilePath);
        void DeleteItems(int orderId, int articleId);
        IDataReader GetItems(int orderId);
        /// <summary>
        /// Takes the same List&lt;SizeItem&gt; that SqlServerHelper.CreateSizeItemDataTable turns
        /// into a table.
        /// </summary>
        void Save(int orderId, int articleId, List<SizeItem> sizeItemList, bool includeLogo, int? customerprojectId);
        #endregion
    }
}
