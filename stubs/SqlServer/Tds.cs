// Stand-in for SQL Server (see README): TDS encoding of tokens, types and values.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Reads and writes only the TDS types that TdsType lists. Any other type, such as a date, time
    /// or uniqueidentifier parameter, throws NotSupportedException, where SQL Server accepts it.
    /// </summary>
    public sealed class TdsReader
    {
        private readonly byte[] data;
        private int position;

        public TdsReader(byte[] data)
        {
            this.data = data;
        }

        public bool AtEnd => position >= data.Length;

        public byte Byte() => data[position++];
        public ushort UInt16() { var v = BitConverter.ToUInt16(data, position); position += 2; return v; }
        public int Int32() { var v = BitConverter.ToInt32(data, position); position += 4; return v; }
        public uint UInt32() { var v = BitConverter.ToUInt32(data, position); position += 4; return v; }
        public ulong UInt64() { var v = BitConverter.ToUInt64(data, position); position += 8; return v; }
        public void Skip(int count) => position += count;

        public byte[] Bytes(int count)
        {
            var v = new byte[count];
            Array.Copy(data, position, v, 0, count);
            position += count;
            return v;
        }

        public string Unicode(int characters) => Encoding.Unicode.GetString(Bytes(characters * 2));
        public string BVarChar() => Unicode(Byte());
    }

    public sealed class TdsWriter
    {
        private readonly MemoryStream stream = new MemoryStream();

        public int Length => (int)stream.Length;
        public byte[] ToArray() => stream.ToArray();

        public void Byte(int value) => stream.WriteByte((byte)value);
        public void Bytes(byte[] value) => stream.Write(value);
        public void UInt16(int value) => stream.Write(BitConverter.GetBytes((ushort)value));
        public void UInt16BigEndian(int value) { Byte(value >> 8); Byte(value); }
        public void Int32(int value) => stream.Write(BitConverter.GetBytes(value));
        public void UInt32(uint value) => stream.Write(BitConverter.GetBytes(value));
        public void UInt64(ulong value) => stream.Write(BitConverter.GetBytes(value));
        public void Unicode(string value) => stream.Write(Encoding.Unicode.GetBytes(value));
        public void BVarChar(string value) { Byte(value.Length); Unicode(value); }
        public void UsVarChar(string value) { UInt16(value.Length); Unicode(value); }
    }

    public static class Tokens
    {
        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        public static byte[] Done(int status, int command, long rows, byte token = 0xFD)
        {
            var w = new TdsWriter();
            w.Byte(token);
            w.UInt16(status);
            w.UInt16(command);
            w.UInt64((ulong)rows);
            return w.ToArray();
        }

        public static void EnvChange(TdsWriter w, int type, string newValue, string oldValue)
        {
            var body = new TdsWriter();
            body.Byte(type);
            body.BVarChar(newValue);
            body.BVarChar(oldValue);
            w.Byte(0xE3);
            w.UInt16(body.Length);
            w.Bytes(body.ToArray());
        }

        public static void EnvChangeCollation(TdsWriter w, byte[] collation)
        {
            w.Byte(0xE3);
            w.UInt16(3 + collation.Length);
            w.Byte(7);
            w.Byte(collation.Length);
            w.Bytes(collation);
            w.Byte(0);
        }

        public static void Error(TdsWriter w, int number, string message, string procedure)
        {
            var body = new TdsWriter();
            body.Int32(number);
            body.Byte(1);
            body.Byte(16);
            body.UsVarChar(message.Length > 4000 ? message.Substring(0, 4000) : message);
            body.BVarChar("stand-in");
            body.BVarChar(procedure.Length > 128 ? procedure.Substring(0, 128) : procedure);
            body.Int32(1);
            w.Byte(0xAA);
            w.UInt16(body.Length);
            w.Bytes(body.ToArray());
        }

        public static void ColumnMetadata(TdsWriter w, IList<(string Name, TdsType Type)> columns)
        {
            w.Byte(0x81);
            w.UInt16(columns.Count);
            foreach (var column in columns)
            {
                w.UInt32(0);
                w.UInt16(0x0001);
                column.Type.Write(w);
                w.BVarChar(column.Name);
            }
        }

        public static void Row(TdsWriter w, IList<TdsType> types, object[] values)
        {
            w.Byte(0xD1);
            for (int i = 0; i < types.Count; i++)
                types[i].WriteValue(w, values[i]);
        }

        public static void ReturnValue(TdsWriter w, int ordinal, RpcParameter parameter, object value)
        {
            w.Byte(0xAC);
            w.UInt16(ordinal);
            w.BVarChar(parameter.Name);
            w.Byte(0x01);
            w.UInt32(0);
            w.UInt16(0x0001);
            parameter.Type.Write(w);
            parameter.Type.WriteValue(w, value);
        }
    }

    /// <summary>
    /// A TDS TYPE_INFO: reads and writes the type and values of that type.
    /// </summary>
    public sealed class TdsType
    {
        public const byte IntN = 0x26, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FloatN = 0x6D, MoneyN = 0x6E,
            DateTimeN = 0x6F, BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF,
            NVarChar = 0xE7, NChar = 0xEF, Image = 0x22, Text = 0x23, NText = 0x63, Table = 0xF3;

        // LCID 1033, case insensitive; sort id 52: SQL_Latin1_General_CP1_CI_AS, code page 1252.
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        public byte Code;
        public int Length;
        public byte Precision;
        public byte Scale;
        public byte[] Collation;
        public List<TdsType> Columns;

        public bool IsMax => Length == 0xFFFF && (Code == BigVarBinary || Code == BigVarChar || Code == NVarChar);
        public bool IsUnicode => Code == NVarChar || Code == NChar || Code == NText;
        public bool IsAnsi => Code == BigVarChar || Code == BigChar || Code == Text;
        private static Encoding Ansi => Encoding.GetEncoding(1252);

        public static TdsType ForClr(Type type, int scale)
        {
            if (type == typeof(int)) return new TdsType { Code = IntN, Length = 4 };
            if (type == typeof(long)) return new TdsType { Code = IntN, Length = 8 };
            if (type == typeof(short)) return new TdsType { Code = IntN, Length = 2 };
            if (type == typeof(bool)) return new TdsType { Code = BitN, Length = 1 };
            if (type == typeof(decimal)) return new TdsType { Code = NumericN, Length = 17, Precision = 38, Scale = (byte)scale };
            if (type == typeof(double)) return new TdsType { Code = FloatN, Length = 8 };
            if (type == typeof(float)) return new TdsType { Code = FloatN, Length = 4 };
            if (type == typeof(DateTime)) return new TdsType { Code = DateTimeN, Length = 8 };
            if (type == typeof(byte[])) return new TdsType { Code = BigVarBinary, Length = 0xFFFF };
            // Any type not matched above is sent as nvarchar(max) text, where SQL Server would
            // send the column's own declared type.
            return new TdsType { Code = NVarChar, Length = 0xFFFF, Collation = DefaultCollation };
        }

        #region Type info

        public static TdsType Read(TdsReader r)
        {
            var t = new TdsType { Code = r.Byte() };
            switch (t.Code)
            {
                case IntN: case BitN: case FloatN: case MoneyN: case DateTimeN:
                    t.Length = r.Byte();
                    break;
                case DecimalN: case NumericN:
                    t.Length = r.Byte();
                    t.Precision = r.Byte();
                    t.Scale = r.Byte();
                    break;
                case BigVarBinary: case BigBinary:
                    t.Length = r.UInt16();
                    break;
                case BigVarChar: case BigChar: case NVarChar: case NChar:
                    t.Length = r.UInt16();
                    t.Collation = r.Bytes(5);
                    break;
                case Image:
                    t.Length = r.Int32();
                    break;
                case Text: case NText:
                    t.Length = r.Int32();
                    t.Collation = r.Bytes(5);
                    break;
                case Table:
                    ReadTableType(r, t);
                    break;
                default:
                    throw new NotSupportedException("TDS type 0x" + t.Code.ToString("x2"));
            }
            return t;
        }

        private static void ReadTableType(TdsReader r, TdsType t)
        {
            // Database, schema and type name, then the columns: user type, flags, type, empty name.
            r.BVarChar();
            r.BVarChar();
            r.BVarChar();
            t.Columns = new List<TdsType>();
            int count = r.UInt16();
            if (count != 0xFFFF)
            {
                for (int i = 0; i < count; i++)
                {
                    r.UInt32();
                    if ((r.UInt16() & 0x0200) != 0)
                        throw new NotSupportedException("Default columns in a table-valued parameter");
                    t.Columns.Add(Read(r));
                    r.BVarChar();
                }
            }
            // Optional order and uniqueness tokens end with 0x00.
            byte token;
            while ((token = r.Byte()) != 0x00)
            {
                int entries = r.UInt16();
                r.Skip(entries * (token == 0x10 ? 3 : 2));
            }
        }

        public void Write(TdsWriter w)
        {
            w.Byte(Code);
            switch (Code)
            {
                case IntN: case BitN: case FloatN: case MoneyN: case DateTimeN:
                    w.Byte(Length);
                    break;
                case DecimalN: case NumericN:
                    w.Byte(Length);
                    w.Byte(Precision);
                    w.Byte(Scale);
                    break;
                case BigVarBinary: case BigBinary:
                    w.UInt16(Length);
                    break;
                case BigVarChar: case BigChar: case NVarChar: case NChar:
                    w.UInt16(Length);
                    w.Bytes(Collation ?? DefaultCollation);
                    break;
                case Image:
                    w.Int32(Length);
                    break;
                case Text: case NText:
                    w.Int32(Length);
                    w.Bytes(Collation ?? DefaultCollation);
                    break;
                default:
                    throw new NotSupportedException("TDS type 0x" + Code.ToString("x2"));
            }
        }

        #endregion

        #region Values

        public object ReadValue(TdsReader r)
        {
            switch (Code)
            {
                case Table:
                    var rows = new List<object[]>();
                    while (r.Byte() == 0x01)
                        rows.Add(Columns.Select(c => c.ReadValue(r)).ToArray());
                    return rows;
                case Image: case Text: case NText:
                    int longLength = r.Int32();
                    return longLength == -1 ? null : Decode(r.Bytes(longLength));
            }

            if (IsMax)
            {
                ulong total = r.UInt64();
                if (total == ulong.MaxValue)
                    return null;
                var buffer = new MemoryStream();
                uint chunk;
                while ((chunk = r.UInt32()) != 0)
                    buffer.Write(r.Bytes((int)chunk));
                return Decode(buffer.ToArray());
            }

            if (HasShortLength)
            {
                int shortLength = r.UInt16();
                return shortLength == 0xFFFF ? null : Decode(r.Bytes(shortLength));
            }
            int length = r.Byte();
            return length == 0 ? null : Decode(r.Bytes(length));
        }

        private bool HasShortLength => Code == BigVarBinary || Code == BigVarChar || Code == BigBinary || Code == BigChar
            || Code == NVarChar || Code == NChar;

        private object Decode(byte[] b)
        {
            switch (Code)
            {
                case IntN:
                    return b.Length switch { 1 => (int)b[0], 2 => (int)BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
                case BitN:
                    return b[0] != 0;
                case FloatN:
                    return b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                case MoneyN:
                    long money = b.Length == 4 ? BitConverter.ToInt32(b) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                    return money / 10000m;
                case DateTimeN:
                    if (b.Length == 4)
                        return BaseDate.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    return BaseDate.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(BitConverter.ToUInt32(b, 4) * 10.0 / 3);
                case DecimalN: case NumericN:
                    string digits = new BigInteger(b.AsSpan(1), isUnsigned: true).ToString().PadLeft(Scale + 1, '0');
                    decimal value = decimal.Parse(digits.Insert(digits.Length - Scale, "."), System.Globalization.CultureInfo.InvariantCulture);
                    return b[0] == 1 ? value : -value;
                case BigVarChar: case BigChar: case Text:
                    return Ansi.GetString(b);
                case NVarChar: case NChar: case NText:
                    return Encoding.Unicode.GetString(b);
                default:
                    return b;
            }
        }

        public void WriteValue(TdsWriter w, object value)
        {
            if (value == null || value is DBNull)
            {
                if (IsMax) w.UInt64(ulong.MaxValue);
                else if (Code == Image || Code == Text || Code == NText) w.Int32(-1);
                else if (HasShortLength) w.UInt16(0xFFFF);
                else w.Byte(0);
                return;
            }

            byte[] b = Encode(value);
            if (IsMax)
            {
                w.UInt64((ulong)b.Length);
                if (b.Length > 0)
                {
                    w.UInt32((uint)b.Length);
                    w.Bytes(b);
                }
                w.UInt32(0);
            }
            else if (Code == Image || Code == Text || Code == NText)
            {
                w.Int32(b.Length);
                w.Bytes(b);
            }
            else if (HasShortLength)
            {
                if (Length != 0xFFFF && b.Length > Length)
                    b = b.Take(Length).ToArray();
                w.UInt16(b.Length);
                w.Bytes(b);
            }
            else
            {
                w.Byte(b.Length);
                w.Bytes(b);
            }
        }

        private byte[] Encode(object value)
        {
            switch (Code)
            {
                case IntN:
                    long n = Convert.ToInt64(value);
                    return Length switch { 1 => new[] { (byte)n }, 2 => BitConverter.GetBytes((short)n), 4 => BitConverter.GetBytes((int)n), _ => BitConverter.GetBytes(n) };
                case BitN:
                    return new[] { (byte)(Convert.ToBoolean(value) ? 1 : 0) };
                case FloatN:
                    return Length == 4 ? BitConverter.GetBytes(Convert.ToSingle(value)) : BitConverter.GetBytes(Convert.ToDouble(value));
                case MoneyN:
                    long money = (long)Math.Round(Convert.ToDecimal(value) * 10000m);
                    return Length == 4 ? BitConverter.GetBytes((int)money)
                        : BitConverter.GetBytes((int)(money >> 32)).Concat(BitConverter.GetBytes((uint)money)).ToArray();
                case DateTimeN:
                    DateTime date = Convert.ToDateTime(value);
                    int days = (int)(date.Date - BaseDate).TotalDays;
                    uint ticks = (uint)Math.Round((date - date.Date).TotalMilliseconds * 3 / 10);
                    return BitConverter.GetBytes(days).Concat(BitConverter.GetBytes(ticks)).ToArray();
                case DecimalN: case NumericN:
                    decimal d = Convert.ToDecimal(value);
                    int[] bits = decimal.GetBits(d);
                    int valueScale = (bits[3] >> 16) & 0xFF;
                    var scaled = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    scaled = Scale >= valueScale ? scaled * BigInteger.Pow(10, Scale - valueScale) : scaled / BigInteger.Pow(10, valueScale - Scale);
                    var result = new byte[Length];
                    result[0] = (byte)(d < 0 ? 0 : 1);
                    scaled.ToByteArray(isUnsigned: true).CopyTo(result, 1);
                    return result;
                case BigVarChar: case BigChar: case Text:
                    return Ansi.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                case NVarChar: case NChar: case NText:
                    return Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                default:
                    return value as byte[] ?? Encoding.UTF8.GetBytes(value.ToString());
            }
        }

        #endregion
    }
}
