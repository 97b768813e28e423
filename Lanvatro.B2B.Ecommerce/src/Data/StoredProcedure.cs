/*
 * Collects typed SqlParameter objects for one named stored procedure, then runs it on a new
 * SqlConnection built from the configured connection string, as a reader, a scalar or a non-query.
 * Each run also appends two output parameters, @@intErrorNumber and @@nvErrorMessage, which are
 * optional only for the non-query. After a reader or non-query run, every output and input-output
 * value is copied into OutputParameters by name, and that is how callers read them back. Dispose
 * does nothing, so connections are closed by the execution methods or through the returned reader.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class StoredProcedure : IDisposable
    {
        public bool BaseConnection
        {
            get
            {
                return _BaseConnection;
            }
            set
            {
                _BaseConnection = value;
            }
        }

        private string _ProcedureName;
        /// <summary>
        /// Holds the SqlParameter objects built by the AddParameter overloads until an execution
        /// method adds them to its command.
        /// </summary>
        private ArrayList _Parameters = new ArrayList();
        private bool _BaseConnection = true;
        private Hashtable outputParameters = new Hashtable();

        public Hashtable OutputParameters
        {
            get { return outputParameters; }
            set { outputParameters = value; }
        }

        /// <summary>
        /// BaseConnection keeps its default of true.
        /// </summary>
        public StoredProcedure(string procedureName)
        {
            _ProcedureName = procedureName;
        }

        public StoredProcedure(string procedureName, bool baseconnection)
        {
            _ProcedureName = procedureName;
            this.BaseConnection = baseconnection;
        }

        #region Add Parameter

        /// <summary>
        /// Strings go as varchar of the given length; a longer value is cut when sent, and -1 means
        /// varchar(max).
        /// </summary>
        public void AddParameter(string parameterName, ParameterDirection direction, string value, int length)
        {
            // Each overload appends the parameter, then sets direction and value on the last list
            // element, which is the one just added.
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.VarChar, length));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, bool value)
        {
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.Bit));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value ? 1 : 0;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, DateTime value)
        {
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.DateTime));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, decimal value)
        {
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.Decimal));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, double value)
        {
            // A double is typed as Money, not Float.
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.Money));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, int value)
        {
            // Output and input-output integers, such as the login status, use this overload.
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.Int, 4));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, DataTable value)
        {
            // A DataTable goes as a table-valued parameter, as with the id lists built by
            // SqlServerHelper.
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.Structured, 4));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        public void AddParameter(string parameterName, ParameterDirection direction, byte[] value)
        {
            _Parameters.Add(new SqlParameter(parameterName, SqlDbType.Image));
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Direction = direction;
            ((SqlParameter)_Parameters[_Parameters.Count - 1]).Value = value;
        }

        #endregion

        #region Execution methods

        /// <summary>
        /// Returns a live reader, and the caller must close it, which also closes the connection
        /// opened here.
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            bool isOwnerOfConnection = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = Lanvatro.B2B.Ecommerce.Settings.Config.ConnectionString;

            SqlCommand cmd = con.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = _ProcedureName;

            // A SqlParameter can belong to only one command's collection, so an instance can be
            // executed only once.
            foreach (SqlParameter param in _Parameters)
                cmd.Parameters.Add(param);

            // These two outputs are added to every reader call, so each procedure run this way
            // must declare them, or SQL Server rejects the call.
            cmd.Parameters.Add(new SqlParameter("@@intErrorNumber", SqlDbType.Int, 4));
            cmd.Parameters["@@intErrorNumber"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add(new SqlParameter("@@nvErrorMessage", SqlDbType.NVarChar, 2048));
            cmd.Parameters["@@nvErrorMessage"].Direction = ParameterDirection.Output;

            if (con.State == ConnectionState.Open)
            {
                isOwnerOfConnection = false;
            }
            else
            {
                // Opening the connection here makes this method its owner, so the reader closes it
                // through CloseConnection and the catch below closes it on failure.
                con.Open();
                isOwnerOfConnection = true;
            }
            SqlDataReader returnValue;
            try
            {
                if (isOwnerOfConnection)
                    returnValue = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                else
                    returnValue = cmd.ExecuteReader();
            }
            catch
            {
                // Without a reader nothing else closes the connection.
                if (isOwnerOfConnection)
                    con.Close();
                throw;
            }

            // ADO.NET fills output parameters only after the reader is closed, so values the
            // procedure sets are not yet visible at this point.
            foreach (SqlParameter param in cmd.Parameters)
            {
                if (param.Direction == ParameterDirection.InputOutput || param.Direction == ParameterDirection.Output)
                {
                    // Hashtable.Add throws on a duplicate key.
                    OutputParameters.Add(param.ParameterName, param.Value);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the first column of the first row, null when there are no rows, and DBNull.Value
        /// when that cell is NULL. Output parameters are not copied into OutputParameters here.
        /// </summary>
        public object ExecuteScalar()
        {
            SqlConnection con = new SqlConnection();
            con.ConnectionString = Lanvatro.B2B.Ecommerce.Settings.Config.ConnectionString;

            SqlCommand cmd = con.CreateCommand();

            // The connection is opened before parameters are added, but that order makes no
            // difference. It is closed even when the command throws.
            con.Open();

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = _ProcedureName;

            foreach (SqlParameter param in _Parameters)
                cmd.Parameters.Add(param);

            cmd.Parameters.Add(new SqlParameter("@@intErrorNumber", SqlDbType.Int, 4));
            cmd.Parameters["@@intErrorNumber"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add(new SqlParameter("@@nvErrorMessage", SqlDbType.NVarChar, 2048));
            cmd.Parameters["@@nvErrorMessage"].Direction = ParameterDirection.Output;

            try
            {
                return cmd.ExecuteScalar();
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Passing addErrorHandling as false leaves out the two error parameters, for procedures
        /// that do not declare them.
        /// </summary>
        public void ExecuteNonQuery(bool addErrorHandling = true)
        {
            SqlConnection con = new SqlConnection();
            con.ConnectionString = Lanvatro.B2B.Ecommerce.Settings.Config.ConnectionString;

            SqlCommand cmd = con.CreateCommand();

            con.Open();

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = _ProcedureName;

            foreach (SqlParameter param in _Parameters)
                cmd.Parameters.Add(param);

            // With error handling on, the two error outputs also land in OutputParameters after
            // the run.
            if (addErrorHandling)
            {
                cmd.Parameters.Add(new SqlParameter("@@intErrorNumber", SqlDbType.Int, 4));
                cmd.Parameters["@@intErrorNumber"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@@nvErrorMessage", SqlDbType.NVarChar, 2048));
                cmd.Parameters["@@nvErrorMessage"].Direction = ParameterDirection.Output;
            }

            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Output values stay on the SqlParameter objects after the connection closes, so
                // the copy below still reads them.
                con.Close();
            }

            // This copy runs only if the command succeeded, because an exception leaves through
            // the finally above.
            foreach (SqlParameter param in cmd.Parameters)
            { 
                if (param.Direction == ParameterDirection.InputOutput || param.Direction == ParameterDirection.Output)
                {
                    OutputParameters.Add(param.ParameterName, param.Value);
                }
            }
        }


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Holds no resources, because each execution call or returned reader owns its connection.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
