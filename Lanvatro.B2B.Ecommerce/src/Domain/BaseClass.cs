using System;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Domain
{
    /// <summary>
    /// This is base class for the Domain.
    /// that has some functions the child's can use.
    /// </summary>
    public class BaseClass
    {
        /// <summary>
        /// Check if the value of the reader is DBNull and convert the value to the specified type
        /// </summary>
        /// <typeparam name="T">The type to convert to</typeparam>
        /// <param name="value">The value to convert</param>
        /// <returns>The converted value</returns>
        protected T CheckDrValue<T>(object value)
        {
            // DBNull becomes the default of T: 0 for numbers, false for bool, null for strings and
            // arrays.
            if (value.Equals(DBNull.Value))
            {
                return default(T);
            }

            // Any value that cannot be converted to T also yields default(T), so a bad column
            // value reads the same as a missing one.
            try
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return default(T);
            }
        }


        /// <summary>
        /// Compares the given name with each column name through a row filter, so the name goes
        /// straight into the filter text.
        /// </summary>
        protected bool columnExists(IDataReader reader, string columnName)
        {
             reader.GetSchemaTable().DefaultView.RowFilter = "ColumnName= '" + columnName + "'";
             return (reader.GetSchemaTable().DefaultView.Count > 0);
        }


        /// <summary>
        /// Fills a IDataReader into yourself
        /// </summary>
        /// <param name="reader"></param>
        public virtual void FillProperties(IDataReader reader) { }
        /// <summary>
        /// Overload for DataRow sources; the base version does nothing.
        /// </summary>
        public virtual void FillProperties(DataRow reader) { }
    }
}
