// Stand-in for Microsoft SQL Server: a TDS 7.2 listener on 127.0.0.1 that hands each statement to MariaDB over ODBC.
// It reports version 8.0, so that SqlClient's GetSchema reads INFORMATION_SCHEMA and no sys tables.
// Usage: SqlServer.exe <port> <ODBC connect string of MariaDB>
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, args[1]).Run()) { IsBackground = true }.Start();
            }
        }
    }

    internal class Session
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly TcpClient m_Client;
        private readonly Stream m_Stream;
        private readonly string m_Odbc;
        private readonly MemoryStream m_Out = new MemoryStream();
        private readonly BinaryWriter m_W;
        private OdbcConnection m_Db;

        internal Session(TcpClient client, string odbc)
        {
            m_Client = client;
            m_Stream = client.GetStream();
            m_Odbc = odbc;
            m_W = new BinaryWriter(m_Out, Encoding.Unicode);
        }

        internal void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while (null != (message = Read(out type)))
                {
                    switch (type)
                    {
                        case 0x12: // PRELOGIN: version 8.0, no encryption, no instance, no MARS
                            m_W.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 8, 0, 0, 0, 0, 0, 2, 0, 0 });
                            break;
                        case 0x10: Login(); break;
                        case 0x01: // SQL batch after ALL_HEADERS
                            int headers = BitConverter.ToInt32(message, 0);
                            Execute(Encoding.Unicode.GetString(message, headers, message.Length - headers), new Dictionary<string, object>(), 0xFD);
                            break;
                        case 0x03: Rpc(message); break;
                        case 0x06: Done(0xFD, 0x20, 0, 0); break; // attention
                    }
                    Flush();
                }
            }
            catch (Exception)
            { } // the client went away or sent what this stand-in does not read: end its session
            finally
            {
                if (null != m_Db)
                    m_Db.Dispose();
                m_Client.Close();
            }
        }

        private byte[] Read(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                if (!ReadFull(header))
                {
                    type = 0;
                    return null;
                }
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFull(body))
                {
                    type = 0;
                    return null;
                }
                message.Write(body, 0, body.Length);
                type = header[0];
            }
            while (0 == (header[1] & 1));
            return message.ToArray();
        }

        private bool ReadFull(byte[] buffer)
        {
            for (int n, done = 0; done < buffer.Length; done += n)
            {
                if (0 == (n = m_Stream.Read(buffer, done, buffer.Length - done)))
                    return false;
            }
            return true;
        }

        private void Flush()
        {
            byte[] data = m_Out.ToArray();
            m_Out.SetLength(0);
            int pos = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(PacketSize - 8, data.Length - pos);
                byte[] header = { 4, (byte)(pos + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 };
                m_Stream.Write(header, 0, 8);
                m_Stream.Write(data, pos, n);
                pos += n;
            }
            while (pos < data.Length);
        }

        /// <summary>
        /// This stub never reads the login request's user name, password or database. Any client
        /// gets in once the command-line connect string opens, whereas SQL Server checks the login.
        /// </summary>
        private void Login()
        {
            try
            {
                // SQL Server counts matched rows and takes backslashes and "identifiers" literally
                m_Db = new OdbcConnection(m_Odbc + ";OPTION=2");
                m_Db.Open();
                using (OdbcCommand cmd = new OdbcCommand("SET SESSION sql_mode = CONCAT(@@sql_mode, ',NO_BACKSLASH_ESCAPES,ANSI_QUOTES')", m_Db))
                    cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Error(18456, e.Message);
                Done(0xFD, 0x02, 0, 0);
                return;
            }
            Token(0xE3, w => { w.Write((byte)1); B(w, m_Db.Database); B(w, "master"); });
            Token(0xE3, w => { w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0); });
            // This stub reports and uses a packet size of 4096 whatever the client asks for,
            // whereas SQL Server negotiates the size the client requests.
            Token(0xE3, w => { w.Write((byte)4); B(w, PacketSize.ToString()); B(w, PacketSize.ToString()); });
            Token(0xAD, w => { w.Write((byte)1); w.Write(new byte[] { 0x72, 0x09, 0, 2 }); B(w, "Microsoft SQL Server"); w.Write(new byte[] { 8, 0, 0x07, 0xF8 }); });
            Done(0xFD, 0, 0, 0);
        }

        /// <summary>
        /// This stub handles every RPC as sp_executesql. It skips the procedure name or number and
        /// the option flags, takes the first parameter as the statement, drops the second (the
        /// parameter declarations) and matches the rest by name. SQL Server runs the procedure that
        /// was asked for.
        /// </summary>
        private void Rpc(byte[] message)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(message));
            r.ReadBytes(r.ReadInt32() - 4);
            ushort nameLength = r.ReadUInt16();
            r.ReadBytes(0xFFFF == nameLength ? 2 : nameLength * 2); // sp_executesql by id or by name
            r.ReadUInt16();
            string sql = null;
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; r.BaseStream.Position < r.BaseStream.Length; i++)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                r.ReadByte();
                object value = Value(r);
                if (0 == i)
                    sql = (string)value;
                else if (1 < i)
                    parameters[name] = value;
            }
            Execute(sql, parameters, 0xFE);
        }

        private static object Value(BinaryReader r)
        {
            byte type = r.ReadByte();
            byte[] data;
            switch (type)
            {
                case 0x26: // INTN
                    r.ReadByte();
                    switch (r.ReadByte())
                    {
                        case 0: return null;
                        case 1: return r.ReadByte();
                        case 2: return r.ReadInt16();
                        case 4: return r.ReadInt32();
                        default: return r.ReadInt64();
                    }
                case 0x63: // NTEXT, IMAGE
                case 0x22:
                    r.ReadInt32();
                    if (0x63 == type)
                        r.ReadBytes(5);
                    int length = r.ReadInt32();
                    data = (-1 == length ? null : r.ReadBytes(length));
                    break;
                case 0xE7: // NVARCHAR, BIGVARBINARY, PLP when the size is 0xFFFF (max)
                case 0xA5:
                    ushort size = r.ReadUInt16();
                    if (0xE7 == type)
                        r.ReadBytes(5);
                    data = (0xFFFF == size ? Plp(r) : Bytes(r, r.ReadUInt16()));
                    break;
                default:
                    // This stub throws on any other parameter type; Run catches the exception and
                    // closes the connection without sending an error, whereas SQL Server accepts
                    // all of its types.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2"));
            }
            return (null == data || 0xA5 == type || 0x22 == type) ? (object)data : Encoding.Unicode.GetString(data);
        }

        private static byte[] Bytes(BinaryReader r, ushort length)
        {
            return (0xFFFF == length ? null : r.ReadBytes(length));
        }

        private static byte[] Plp(BinaryReader r)
        {
            if (ulong.MaxValue == r.ReadUInt64())
                return null;
            MemoryStream data = new MemoryStream();
            for (int n; 0 != (n = r.ReadInt32());)
                data.Write(r.ReadBytes(n), 0, n);
            return data.ToArray();
        }

        private static string Literal(object value)
        {
            if (null == value)
                return "NULL";
            if (value is string)
                return "N'" + ((string)value).Replace("'", "''") + "'";
            if (value is byte[])
                return "X'" + BitConverter.ToString((byte[])value).Replace("-", "") + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private void Execute(string sql, Dictionary<string, object> parameters, byte done)
        {
            // T-SQL to MariaDB: [names], @parameters as literals, INFORMATION_SCHEMA of the current database
            // only and without the columns MariaDB lacks
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|\[([^\]]*)\]|@\w+", m => '[' == m.Value[0] ? "`" + m.Groups[1].Value + "`"
                : ('@' == m.Value[0] && parameters.ContainsKey(m.Value)) ? Literal(parameters[m.Value]) : m.Value);
            sql = Regex.Replace(sql, @"INFORMATION_SCHEMA\.(TABLES|COLUMNS) where ", "$0TABLE_SCHEMA = DATABASE() and ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(NUMERIC_PRECISION_RADIX|CHARACTER_SET_CATALOG|CHARACTER_SET_SCHEMA|COLLATION_CATALOG)\b", "NULL AS $1");
            try
            {
                using (OdbcCommand cmd = new OdbcCommand(sql, m_Db))
                using (OdbcDataReader reader = cmd.ExecuteReader())
                {
                    if (0 == reader.FieldCount)
                    {
                        Done(done, 0x10, 0, reader.RecordsAffected);
                        return;
                    }
                    int[] kinds = new int[reader.FieldCount];
                    m_W.Write((byte)0x81);
                    m_W.Write((ushort)kinds.Length);
                    for (int i = 0; i < kinds.Length; i++)
                    {
                        // Columns: bigint (INTN 8), varbinary(max) or nvarchar(max)
                        TypeCode code = Type.GetTypeCode(reader.GetFieldType(i));
                        // Dates go as text in the fixed form below, and decimal and floating-point
                        // values also go as text, whereas SQL Server sends each column in its own
                        // type.
                        kinds[i] = (TypeCode.Boolean <= code && code <= TypeCode.UInt64) ? 0 : (typeof(byte[]) == reader.GetFieldType(i) ? 1 : 2);
                        m_W.Write(0);
                        m_W.Write((ushort)1);
                        m_W.Write(new byte[][] { new byte[] { 0x26, 8 }, new byte[] { 0xA5, 0xFF, 0xFF }, new byte[] { 0xE7, 0xFF, 0xFF } }[kinds[i]]);
                        if (2 == kinds[i])
                            m_W.Write(Collation);
                        B(m_W, reader.GetName(i));
                    }
                    long rows = 0;
                    for (; reader.Read(); rows++)
                    {
                        m_W.Write((byte)0xD1);
                        for (int i = 0; i < kinds.Length; i++)
                        {
                            object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            if (0 == kinds[i])
                            {
                                m_W.Write((byte)(null == value ? 0 : 8));
                                if (null != value)
                                    m_W.Write(Convert.ToInt64(value));
                                continue;
                            }
                            if (null == value)
                            {
                                m_W.Write(ulong.MaxValue);
                                continue;
                            }
                            byte[] data = (1 == kinds[i]) ? (byte[])value : Encoding.Unicode.GetBytes(value is DateTime
                                ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff") : Convert.ToString(value, CultureInfo.InvariantCulture));
                            m_W.Write((ulong)data.Length);
                            if (0 < data.Length)
                            {
                                m_W.Write(data.Length);
                                m_W.Write(data);
                            }
                            m_W.Write(0);
                        }
                    }
                    Done(done, 0x10, 0xC1, rows);
                }
            }
            catch (Exception e)
            {
                Error(50000, e.Message);
                Done(done, 0x02, 0, 0);
            }
        }

        /// <summary>
        /// This stub fixes the severity at 16, the state at 1, the line at 1 and the server name in
        /// every error, whereas SQL Server reports the actual values.
        /// </summary>
        private void Error(int number, string text)
        {
            Token(0xAA, w =>
            {
                w.Write(number);
                w.Write((byte)1);
                w.Write((byte)16);
                w.Write((ushort)text.Length);
                w.Write(Encoding.Unicode.GetBytes(text));
                B(w, "SqlServer");
                B(w, string.Empty);
                w.Write(1);
            });
        }

        private void Done(byte token, ushort status, ushort command, long rows)
        {
            m_W.Write(token);
            m_W.Write(status);
            m_W.Write(command);
            m_W.Write(rows);
        }

        private void Token(byte token, Action<BinaryWriter> body)
        {
            MemoryStream data = new MemoryStream();
            body(new BinaryWriter(data));
            m_W.Write(token);
            m_W.Write((ushort)data.Length);
            m_W.Write(data.ToArray());
        }

        private static void B(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
