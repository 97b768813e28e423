// Stand-in for SQL Server (see README): runs each stored procedure call as the PostgreSQL function
// of the same schema and name, and turns what it returns into TDS result sets and output values.
using System.Text.Json;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Runs each call as one PostgreSQL function call in a transaction of its own, committed before
    /// any reply is built, and holds every result set in memory before sending it. SQL Server
    /// instead runs the call in whatever transaction the session has open and streams rows as they
    /// are produced.
    /// </summary>
    public sealed class PostgresBridge
    {
        private readonly NpgsqlDataSource dataSource;

        public PostgresBridge(string connectionString)
        {
            dataSource = NpgsqlDataSource.Create(connectionString);
        }

        /// <summary>
        /// Calls the function and answers with its result sets, the output values (NULL for an output
        /// the function does not declare) and DONEPROC; a failure answers with a SQL Server error.
        /// </summary>
        public async Task<byte[]> CallAsync(string procedure, List<RpcParameter> parameters)
        {
            var reply = new TdsWriter();
            try
            {
                await using NpgsqlConnection connection = await dataSource.OpenConnectionAsync();
                await using NpgsqlTransaction transaction = await connection.BeginTransactionAsync();
                var function = await FunctionSignature.FindAsync(connection, procedure);
                var outputs = new Dictionary<string, object>();
                var resultSets = new List<ResultSet>();

                await using (NpgsqlCommand command = await BuildCallAsync(connection, function, parameters))
                {
                    command.Transaction = transaction;
                    if (function.ReturnType == "refcursor")
                    {
                        var cursors = new List<string>();
                        await using (var reader = await command.ExecuteReaderAsync())
                            while (await reader.ReadAsync())
                                cursors.Add(reader.GetString(0));
                        foreach (string cursor in cursors)
                        {
                            await using var fetch = new NpgsqlCommand("FETCH ALL FROM " + Quote(cursor), connection, transaction);
                            await using var reader = await fetch.ExecuteReaderAsync();
                            resultSets.Add(await ResultSet.ReadAsync(reader));
                        }
                    }
                    else if (function.ReturnsSet || (!function.HasOutputs && function.ReturnType != "void"))
                    {
                        await using var reader = await command.ExecuteReaderAsync();
                        resultSets.Add(await ResultSet.ReadAsync(reader));
                    }
                    else
                    {
                        await using var reader = await command.ExecuteReaderAsync();
                        if (function.HasOutputs && await reader.ReadAsync())
                            for (int i = 0; i < reader.FieldCount; i++)
                                outputs[reader.GetName(i)] = reader.GetValue(i);
                    }
                }
                await transaction.CommitAsync();

                foreach (ResultSet set in resultSets)
                    set.Write(reply);
                // The return status is always 0 here, while SQL Server sends the value the
                // procedure returns.
                reply.Byte(0x79);
                reply.Int32(0);
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i].ByReference)
                    {
                        outputs.TryGetValue(ArgumentName(parameters[i].Name), out object value);
                        Tokens.ReturnValue(reply, i, parameters[i], value);
                    }
                }
                reply.Bytes(Tokens.Done(0, 0, 0, 0xFE));
            }
            catch (Exception e) when (e is PostgresException || e is ProcedureException || e is NpgsqlException || e is InvalidCastException || e is FormatException)
            {
                reply = new TdsWriter();
                // Every PostgreSQL or conversion failure is reported as error 50000, with severity
                // 16 and state 1 from Tokens.Error, while SQL Server reports the number of the
                // error that actually occurred.
                int number = e is ProcedureException pe ? pe.Number : 50000;
                string message = e is PostgresException pg ? pg.MessageText + " (" + pg.SqlState + ")" : e.Message;
                Tokens.Error(reply, number, message, procedure);
                reply.Bytes(Tokens.Done(Tokens.DoneError, 0, 0, 0xFE));
            }
            return reply.ToArray();
        }

        /// <summary>
        /// SELECT * FROM schema.function(name => $1::type, ...): parameters go by name, so one the
        /// caller leaves out takes the function's default. A table-valued parameter goes as a jsonb
        /// array of row objects keyed by the column names of the row type the function declares.
        /// </summary>
        private static async Task<NpgsqlCommand> BuildCallAsync(NpgsqlConnection connection, FunctionSignature function, List<RpcParameter> parameters)
        {
            var command = new NpgsqlCommand { Connection = connection };
            var arguments = new List<string>();
            foreach (RpcParameter parameter in parameters)
            {
                if (parameter.UseDefault)
                    continue;
                string name = ArgumentName(parameter.Name);
                FunctionArgument argument = function.Arguments.Find(a => a.Name == name && a.Mode != 'o' && a.Mode != 't');
                if (argument == null)
                {
                    // An output parameter that the function does not declare is left out of the
                    // call and comes back as NULL. SQL Server answers any parameter the procedure
                    // lacks with error 8145, output or not.
                    if (parameter.ByReference)
                        continue;
                    throw new ProcedureException(8145, parameter.Name + " is not a parameter for procedure " + function.Name + ".");
                }

                string placeholder = "$" + (command.Parameters.Count + 1);
                if (parameter.Value is List<object[]> rows)
                {
                    string rowType = await argument.RowTypeAsync(connection);
                    List<string> columns = await argument.ColumnsAsync(connection);
                    var objects = rows.Select(row => columns.Select((c, i) => (c, i)).ToDictionary(x => x.c, x => x.i < row.Length ? row[x.i] : null));
                    command.Parameters.Add(new NpgsqlParameter { Value = JsonSerializer.Serialize(objects), NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Jsonb });
                    arguments.Add(Quote(argument.Name) + " => ARRAY(SELECT r FROM jsonb_populate_recordset(NULL::" + rowType + ", " + placeholder + ") r)");
                }
                else
                {
                    var value = new NpgsqlParameter { Value = parameter.Value ?? DBNull.Value };
                    if (parameter.Value == null)
                        value.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
                    command.Parameters.Add(value);
                    arguments.Add(Quote(argument.Name) + " => " + placeholder + "::" + argument.TypeName);
                }
            }
            command.CommandText = "SELECT * FROM " + function.QuotedName + "(" + string.Join(", ", arguments) + ")";
            return command;
        }

        private static string ArgumentName(string parameterName) => parameterName.TrimStart('@').ToLowerInvariant();

        internal static string Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";
    }

    public sealed class ProcedureException : Exception
    {
        public int Number { get; }

        public ProcedureException(int number, string message) : base(message)
        {
            Number = number;
        }
    }

    /// <summary>
    /// One result set, read whole so that the column types can be sized before anything is sent.
    /// </summary>
    public sealed class ResultSet
    {
        private const int SelectCommand = 0xC1;
        private readonly List<(string Name, TdsType Type)> columns = new();
        private readonly List<object[]> rows = new();

        public static async Task<ResultSet> ReadAsync(NpgsqlDataReader reader)
        {
            var set = new ResultSet();
            while (await reader.ReadAsync())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                set.rows.Add(values);
            }
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type type = reader.GetFieldType(i);
                // Columns are typed from the CLR type of their values, not from a declared column
                // type as SQL Server sends. A decimal column becomes numeric(38, s), where s is
                // the largest scale among its values, and anything unmapped becomes nvarchar(max).
                int scale = type == typeof(decimal)
                    ? set.rows.Select(r => r[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max()
                    : 0;
                set.columns.Add((reader.GetName(i), TdsType.ForClr(type, scale)));
            }
            return set;
        }

        public void Write(TdsWriter w)
        {
            Tokens.ColumnMetadata(w, columns);
            var types = columns.Select(c => c.Type).ToList();
            foreach (object[] row in rows)
                Tokens.Row(w, types, row);
            w.Bytes(Tokens.Done(Tokens.DoneMore | Tokens.DoneCount, SelectCommand, rows.Count, 0xFF));
        }
    }

    public sealed class FunctionArgument
    {
        public string Name;
        public char Mode;
        public string TypeName;
        private string rowType;
        private List<string> columns;

        /// <summary>
        /// The row type of an array argument, which stands for the procedure's table type.
        /// </summary>
        public async Task<string> RowTypeAsync(NpgsqlConnection connection)
        {
            if (rowType == null)
            {
                await using var command = new NpgsqlCommand(
                    "SELECT format_type(e.oid, NULL) FROM pg_type a JOIN pg_type e ON e.oid = a.typelem AND e.typtype = 'c' WHERE a.oid = $1::regtype", connection);
                command.Parameters.Add(new NpgsqlParameter { Value = TypeName });
                rowType = (string)await command.ExecuteScalarAsync()
                    ?? throw new ProcedureException(206, "Parameter " + Name + " is not an array of a row type, so it can not take a table-valued parameter.");
            }
            return rowType;
        }

        public async Task<List<string>> ColumnsAsync(NpgsqlConnection connection)
        {
            if (columns == null)
            {
                await using var command = new NpgsqlCommand(
                    "SELECT attname::text FROM pg_attribute WHERE attrelid = (SELECT typrelid FROM pg_type WHERE oid = $1::regtype) AND attnum > 0 AND NOT attisdropped ORDER BY attnum", connection);
                command.Parameters.Add(new NpgsqlParameter { Value = await RowTypeAsync(connection) });
                columns = new List<string>();
                await using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                    columns.Add(reader.GetString(0));
            }
            return columns;
        }
    }

    public sealed class FunctionSignature
    {
        public string Name;
        public string QuotedName;
        public bool ReturnsSet;
        public string ReturnType;
        public List<FunctionArgument> Arguments = new();

        public bool HasOutputs => Arguments.Any(a => a.Mode == 'o' || a.Mode == 'b');

        /// <summary>
        /// Finds schema.name (or [schema].[name]) case-insensitively, as SQL Server does.
        /// </summary>
        public static async Task<FunctionSignature> FindAsync(NpgsqlConnection connection, string procedure)
        {
            string[] parts = procedure.Split('.').Select(p => p.Trim('[', ']')).ToArray();
            // Without a schema the name is looked up in dbo only, while SQL Server first tries the
            // caller's default schema.
            string schema = parts.Length > 1 ? parts[parts.Length - 2] : "dbo";
            string name = parts[parts.Length - 1];

            await using var command = new NpgsqlCommand(@"
                SELECT n.nspname::text, p.proname::text, p.proretset, format_type(p.prorettype, NULL),
                       coalesce(p.proargnames, '{}'::text[]), coalesce(p.proargmodes::text[], '{}'::text[]),
                       ARRAY(SELECT format_type(a.t, NULL) FROM unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY a(t, i) ORDER BY a.i)
                FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
                WHERE lower(n.nspname) = lower($1) AND lower(p.proname) = lower($2)", connection);
            command.Parameters.Add(new NpgsqlParameter { Value = schema });
            command.Parameters.Add(new NpgsqlParameter { Value = name });
            await using var reader = await command.ExecuteReaderAsync();
            if (!await reader.ReadAsync())
                throw new ProcedureException(2812, "Could not find stored procedure '" + procedure + "'.");

            var function = new FunctionSignature
            {
                Name = procedure,
                QuotedName = PostgresBridge.Quote(reader.GetString(0)) + "." + PostgresBridge.Quote(reader.GetString(1)),
                ReturnsSet = reader.GetBoolean(2),
                ReturnType = reader.GetString(3)
            };
            string[] names = reader.GetFieldValue<string[]>(4);
            string[] modes = reader.GetFieldValue<string[]>(5);
            string[] types = reader.GetFieldValue<string[]>(6);
            for (int i = 0; i < types.Length; i++)
            {
                function.Arguments.Add(new FunctionArgument
                {
                    Name = i < names.Length ? names[i] : string.Empty,
                    Mode = i < modes.Length ? modes[i][0] : 'i',
                    TypeName = types[i]
                });
            }
            return function;
        }
    }
}
