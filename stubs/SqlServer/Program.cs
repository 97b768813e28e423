// Stand-in for SQL Server, for this machine only (see README). It listens on 127.0.0.1, speaks the
// part of TDS that the shop's SqlClient uses (pre-login without encryption, login, RPC calls of
// stored procedures, connection reset, attention) and hands every call to PostgreSQL through
// PostgresBridge. It knows nothing of the shop: procedures, columns and values all come from
// PostgreSQL.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Accepts any login without checking user or password, and listens on the loopback address
    /// only, whereas SQL Server authenticates each login.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn <port> <PostgreSQL connection string>");
                return 2;
            }
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            var bridge = new PostgresBridge(args[1]);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);

            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => new TdsConnection(client, bridge).RunAsync());
            }
        }
    }

    /// <summary>
    /// One client connection: reads TDS messages and answers them in order.
    /// </summary>
    public sealed class TdsConnection
    {
        private const byte MessageBatch = 0x01, MessageRpc = 0x03, MessageReply = 0x04, MessageAttention = 0x06,
            MessageLogin = 0x10, MessagePreLogin = 0x12;

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly PostgresBridge bridge;
        private int packetSize = 4096;

        public TdsConnection(TcpClient client, PostgresBridge bridge)
        {
            this.client = client;
            this.bridge = bridge;
            stream = client.GetStream();
        }

        public async Task RunAsync()
        {
            try
            {
                while (true)
                {
                    var (type, payload) = await ReadMessageAsync();
                    if (payload == null)
                        break;

                    switch (type)
                    {
                        case MessagePreLogin:
                            // The pre-login reply says encryption is not supported, so the whole
                            // session runs unencrypted. SQL Server can encrypt the login or the
                            // whole connection.
                            await SendAsync(PreLoginReply());
                            break;
                        case MessageLogin:
                            await SendAsync(LoginReply(payload));
                            break;
                        case MessageRpc:
                            await SendAsync(await RpcReplyAsync(payload));
                            break;
                        case MessageAttention:
                            // Attention is only acknowledged and nothing is cancelled, whereas SQL
                            // Server stops the running request.
                            await SendAsync(Tokens.Done(Tokens.DoneAttention, 0, 0));
                            break;
                        // SQL batches get error 50000 instead of being run as SQL Server would run
                        // them.
                        case MessageBatch:
                            var reply = new TdsWriter();
                            Tokens.Error(reply, 50000, "This stand-in runs stored procedures only, no SQL batches.", "");
                            reply.Bytes(Tokens.Done(Tokens.DoneError, 0, 0));
                            await SendAsync(reply.ToArray());
                            break;
                        default:
                            Console.Error.WriteLine("Unknown TDS message type 0x" + type.ToString("x2"));
                            return;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is EndOfStreamException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                client.Dispose();
            }
        }

        #region Messages

        private static byte[] PreLoginReply()
        {
            // Options: version, encryption (2 = not supported, so nothing is encrypted), instance
            // (0 = valid), MARS (0 = off); each as token, offset, length; then 0xFF and the data.
            byte[][] data = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
            var w = new TdsWriter();
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                w.Byte(tokens[i]);
                w.UInt16BigEndian(offset);
                w.UInt16BigEndian(data[i].Length);
                offset += data[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] item in data)
                w.Bytes(item);
            return w.ToArray();
        }

        private byte[] LoginReply(byte[] login)
        {
            // LOGIN7 holds the packet size the client asks for at offset 8.
            packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));

            var w = new TdsWriter();
            Tokens.EnvChange(w, 1, "b2b", "master");
            Tokens.EnvChangeCollation(w, TdsType.DefaultCollation);
            Tokens.EnvChange(w, 2, "us_english", "");
            Tokens.EnvChange(w, 4, packetSize.ToString(), "4096");

            var ack = new TdsWriter();
            ack.Byte(1);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("SQL Server stand-in");
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Byte(0xAD);
            w.UInt16(ack.Length);
            w.Bytes(ack.ToArray());

            w.Bytes(Tokens.Done(0, 0, 0));
            return w.ToArray();
        }

        private async Task<byte[]> RpcReplyAsync(byte[] payload)
        {
            var r = new TdsReader(payload);
            // ALL_HEADERS: total length, including its own four bytes.
            uint headers = r.UInt32();
            r.Skip((int)headers - 4);

            int nameLength = r.UInt16();
            if (nameLength == 0xFFFF)
                throw new NotSupportedException("RPC by procedure id " + r.UInt16());
            string procedure = r.Unicode(nameLength);
            r.UInt16();

            var parameters = new List<RpcParameter>();
            while (!r.AtEnd)
            {
                var p = new RpcParameter { Name = r.BVarChar() };
                byte status = r.Byte();
                p.ByReference = (status & 0x01) != 0;
                p.UseDefault = (status & 0x02) != 0;
                p.Type = TdsType.Read(r);
                p.Value = p.Type.ReadValue(r);
                parameters.Add(p);
            }

            return await bridge.CallAsync(procedure, parameters);
        }

        #endregion

        #region Packets

        private async Task<(byte, byte[])> ReadMessageAsync()
        {
            var message = new MemoryStream();
            var header = new byte[8];
            byte type = 0;
            while (true)
            {
                if (!await ReadExactlyAsync(header))
                    return (0, null);
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!await ReadExactlyAsync(body))
                    return (0, null);
                message.Write(body);
                // Status bit 0x01 marks the last packet; 0x08 and 0x10 ask for a connection reset,
                // which needs nothing here because no session state is kept between calls.
                if ((header[1] & 0x01) != 0)
                    return (type, message.ToArray());
            }
        }

        private async Task<bool> ReadExactlyAsync(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = await stream.ReadAsync(buffer.AsMemory(read));
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private async Task SendAsync(byte[] data)
        {
            int chunk = packetSize - 8;
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(chunk, data.Length - offset);
                bool last = offset + length >= data.Length;
                var packet = new byte[length + 8];
                packet[0] = MessageReply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                // Bytes 4 and 5, the server process id, stay 0 here, while SQL Server fills in the
                // session's id.
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, length);
                await stream.WriteAsync(packet);
                offset += length;
            } while (offset < data.Length);
            await stream.FlushAsync();
        }

        #endregion
    }

    public sealed class RpcParameter
    {
        public string Name;
        public bool ByReference;
        public bool UseDefault;
        public TdsType Type;
        public object Value;
    }
}
