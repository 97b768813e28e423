/*
 * Maps data readers and tables to domain objects for the service classes. GetList builds one
 * object per row, and GetObject fills one object from the first row. The reader overloads close
 * the reader when done.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public abstract class BaseManager
    {
        protected BaseManager()
        {
        }

        #region private methods

        /// <summary>
        /// Each row is mapped by the private helper, which calls FillProperties on a new T while
        /// the reader is positioned on that row.
        /// </summary>
        protected static C GetList<C, T>(IDataReader dr) where C : BaseList<T>, new() where T : BaseClass, new()
        {
            C items = new C();

            while (dr.Read())
            {
                items.Add(BaseManager.GetObjectWithOpenDr<T>(dr));
            }

            if (!dr.IsClosed)
            {
                dr.Close();
            }

            return items;
        }

        /// <summary>
        /// The table is already in memory, so there is nothing to close.
        /// </summary>
        protected static C GetList<C,T>(DataTable dr) where C : BaseList<T>, new() where T : BaseClass, new()
        {
            C items = new C();

            foreach (DataRow row in dr.Rows)
                items.Add(BaseManager.GetObjectWithOpenDr<T>(row));

            return items;
        }

        /// <summary>
        /// Only the first row is read. With no rows a new, unfilled T is returned, never null.
        /// </summary>
        protected static T GetObject<T>(IDataReader dr) where T : BaseClass, new()
        {
            T item = new T();

            if (dr.Read())
            {
                item.FillProperties(dr);
            }

            if (!dr.IsClosed)
            {
                dr.Close();
            }

            return item;
        }

        private static T GetObjectWithOpenDr<T>(IDataReader dr) where T : BaseClass, new()
        {
            T item = new T();
            item.FillProperties(dr);

            return item;
        }

        private static T GetObjectWithOpenDr<T>(DataRow dr) where T : BaseClass, new()
        {
            T item = new T();
            item.FillProperties(dr);

            return item;
        }

        #endregion
    }
}
