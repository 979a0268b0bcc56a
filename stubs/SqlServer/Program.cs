// Stand-in for SQL Server: speaks TDS 7.4 on 127.0.0.1:14330 as Mono's SqlClient does and hands each
// statement to one in-memory SQLite database, loaded at start from the T-SQL script named by its argument.
namespace SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Mono.Data.Sqlite;

    public static class Program
    {
        private static readonly SqliteConnection Db = new SqliteConnection("Data Source=:memory:");
        private static readonly Dictionary<string, string> Procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public static void Main(string[] args)
        {
            Db.Open();
            foreach (string batch in Regex.Split(File.ReadAllText(args[0]), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                Execute(batch, new Dictionary<string, object>());
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, 14330);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:14330");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private class Result
        {
            public string[] Names;
            public string[] Types;
            public List<object[]> Rows = new List<object[]>();
            public int Count;
        }

        // Runs T-SQL on SQLite: CREATE PROCEDURE is kept for later calls, "dbo." goes and string "+" becomes "||".
        private static List<Result> Execute(string sql, Dictionary<string, object> parameters)
        {
            List<Result> results = new List<Result>();
            Match procedure = Regex.Match(sql, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?.*?\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (procedure.Success)
            {
                Procedures[procedure.Groups[1].Value] = procedure.Groups[2].Value;
                return results;
            }
            // Every + outside a string literal becomes SQLite's || concatenation, including +
            // between numbers, which SQL Server adds.
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|\[?\bdbo\]?\.|\+", m => m.Value == "+" ? "||" : m.Value.StartsWith("'") ? m.Value : "");
            if (sql.Trim().Length == 0)
            {
                return results;
            }
            // One lock serializes statements from all connections on the single shared SQLite
            // connection, so no session or transaction state is kept per client.
            lock (Db)
            {
                using (SqliteCommand command = new SqliteCommand(sql, Db))
                {
                    foreach (KeyValuePair<string, object> parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    }
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            Result result = new Result();
                            result.Names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                            result.Types = Enumerable.Range(0, reader.FieldCount).Select(i => (reader.GetDataTypeName(i) ?? "").ToUpperInvariant()).ToArray();
                            while (reader.Read())
                            {
                                object[] row = new object[reader.FieldCount];
                                reader.GetValues(row);
                                result.Rows.Add(row);
                            }
                            result.Count = result.Names.Length > 0 ? result.Rows.Count : -1;
                            results.Add(result);
                        }
                        while (reader.NextResult());
                        if (results.Count == 1 && results[0].Count < 0)
                        {
                            results[0].Count = reader.RecordsAffected;
                        }
                    }
                }
            }
            return results;
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                int packetSize = 4096;
                byte type;
                byte[] message;
                while ((message = Receive(stream, out type)) != null)
                {
                    MemoryStream answer = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(answer, Encoding.Unicode);
                    if (type == 0x12)
                    {
                        // PRELOGIN: version 11.0, encryption NOT_SUP, no instance, no MARS.
                        w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2, 0, 0 });
                    }
                    else if (type == 0x10)
                    {
                        // Only the packet size is read from LOGIN7; the user name and password are
                        // never checked, unlike SQL Server.
                        packetSize = BitConverter.ToInt32(message, 8);
                        byte[] name = Encoding.Unicode.GetBytes("SQL Server");
                        w.Write((byte)0xAD);
                        w.Write((ushort)(10 + name.Length));
                        w.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(name.Length / 2) });
                        w.Write(name);
                        w.Write(new byte[] { 11, 0, 0, 0, 0xE3, 8, 0, 7, 5 });
                        w.Write(Collation);
                        w.Write((byte)0);
                        Done(w, 0xFD, 0, 0, 0);
                    }
                    else
                    {
                        Answer(w, type, message);
                    }
                    Send(stream, answer.ToArray(), packetSize);
                }
            }
        }

        private static byte[] Receive(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!Fill(stream, header))
                {
                    return null;
                }
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(stream, body))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        private static bool Fill(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static void Send(Stream stream, byte[] data, int packetSize)
        {
            int offset = 0;
            byte id = 1;
            do
            {
                int length = Math.Min(packetSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(data, offset, length);
                offset += length;
            }
            while (offset < data.Length);
        }

        // A SQL batch (0x01) or an RPC request (0x03): sp_executesql or a kept procedure.
        private static void Answer(BinaryWriter w, byte type, byte[] message)
        {
            bool rpc = type == 0x03;
            try
            {
                BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
                r.ReadBytes(r.ReadInt32() - 4);
                string sql;
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                if (type == 0x01)
                {
                    sql = Encoding.Unicode.GetString(r.ReadBytes(message.Length - (int)r.BaseStream.Position));
                }
                else if (rpc)
                {
                    int nameLength = r.ReadUInt16();
                    string name = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : new string(r.ReadChars(nameLength));
                    r.ReadUInt16();
                    List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
                    while (r.BaseStream.Position < message.Length)
                    {
                        string parameter = new string(r.ReadChars(r.ReadByte()));
                        r.ReadByte();
                        values.Add(new KeyValuePair<string, object>(parameter, ReadValue(r)));
                    }
                    // Procedure ID 10 is sp_executesql: its first value is the statement and its
                    // second the parameter declarations, which are dropped; any other name must be
                    // a procedure kept from CREATE PROCEDURE, whose header parameters and defaults
                    // were dropped, so only parameters the caller sends are bound.
                    if (name == "#10")
                    {
                        sql = (string)values[0].Value;
                        values = values.Skip(2).ToList();
                    }
                    else if (!Procedures.TryGetValue(Regex.Replace(name, @"^(\[?dbo\]?\.)?\[?|\]$", ""), out sql))
                    {
                        throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
                    }
                    foreach (KeyValuePair<string, object> value in values)
                    {
                        parameters[value.Key] = value.Value;
                    }
                }
                else
                {
                    throw new NotSupportedException("TDS message type " + type);
                }
                foreach (Result result in Execute(sql, parameters))
                {
                    if (result.Names.Length > 0)
                    {
                        Write(w, result);
                    }
                    Done(w, rpc ? 0xFF : 0xFD, 0x11, result.Names.Length > 0 ? 0xC1 : 0, result.Count);
                }
            }
            catch (Exception e)
            {
                // Every failure becomes error 50000 at severity 16 with the exception's message,
                // whereas SQL Server sends the number of the actual error.
                byte[] text = Encoding.Unicode.GetBytes(e.Message);
                w.Write((byte)0xAA);
                w.Write((ushort)(14 + text.Length));
                w.Write(50000);
                w.Write(new byte[] { 1, 16 });
                w.Write((ushort)(text.Length / 2));
                w.Write(text);
                w.Write(new byte[] { 0, 0, 1, 0, 0, 0 });
                Done(w, rpc ? 0xFF : 0xFD, 0x03, 0, 0);
            }
            Done(w, rpc ? 0xFE : 0xFD, 0, 0, 0);
        }

        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            if (type == 0x26 || type == 0x68)
            {
                r.ReadByte();
                byte length = r.ReadByte();
                long value = length == 8 ? r.ReadInt64() : length == 4 ? r.ReadInt32() : length == 2 ? r.ReadInt16() : length == 1 ? r.ReadByte() : 0;
                return length == 0 ? null : type == 0x68 ? (object)(value != 0) : value;
            }
            // Only INTN, BITN, NVARCHAR, VARCHAR, NCHAR and CHAR parameters are read, and
            // single-byte text is always decoded as code page 1252 whatever its collation says.
            if (type != 0xE7 && type != 0xA7 && type != 0xEF && type != 0xAF)
            {
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2"));
            }
            Encoding encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(1252);
            bool plp = r.ReadUInt16() == 0xFFFF;
            r.ReadBytes(5);
            MemoryStream data = new MemoryStream();
            if (plp)
            {
                if (r.ReadUInt64() == ulong.MaxValue)
                {
                    return null;
                }
                for (int chunk; (chunk = r.ReadInt32()) > 0;)
                {
                    data.Write(r.ReadBytes(chunk), 0, chunk);
                }
            }
            else
            {
                int length = r.ReadUInt16();
                if (length == 0xFFFF)
                {
                    return null;
                }
                data.Write(r.ReadBytes(length), 0, length);
            }
            return encoding.GetString(data.ToArray());
        }

        // COLMETADATA and ROW tokens; columns typed as declared: text NVARCHAR, int INTN, bit BITN.
        private static void Write(BinaryWriter w, Result result)
        {
            // Each column goes out as NVARCHAR(4000), a 4-byte INTN or BITN, so 64-bit integers
            // are sent as 32-bit ones and any other SQLite type as text.
            char[] kinds = result.Types.Select((t, i) => t.Contains("BIT") || result.Rows.Any(row => row[i] is bool) ? 'b'
                : t.Contains("INT") || result.Rows.Any(row => row[i] is int || row[i] is long) ? 'i' : 's').ToArray();
            w.Write((byte)0x81);
            w.Write((ushort)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                w.Write(0);
                w.Write((ushort)1);
                if (kinds[i] == 's')
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(Collation);
                }
                else
                {
                    w.Write(new byte[] { kinds[i] == 'b' ? (byte)0x68 : (byte)0x26, kinds[i] == 'b' ? (byte)1 : (byte)4 });
                }
                w.Write((byte)result.Names[i].Length);
                w.Write(result.Names[i].ToCharArray());
            }
            foreach (object[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    bool isNull = row[i] == null || row[i] is DBNull;
                    if (kinds[i] == 's')
                    {
                        byte[] text = isNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(row[i]));
                        w.Write(isNull ? (ushort)0xFFFF : (ushort)text.Length);
                        w.Write(text ?? new byte[0]);
                    }
                    else if (isNull)
                    {
                        w.Write((byte)0);
                    }
                    else if (kinds[i] == 'b')
                    {
                        w.Write(new byte[] { 1, Convert.ToBoolean(row[i]) ? (byte)1 : (byte)0 });
                    }
                    else
                    {
                        w.Write((byte)4);
                        w.Write(Convert.ToInt32(row[i]));
                    }
                }
            }
        }

        private static void Done(BinaryWriter w, int token, int status, int command, long count)
        {
            w.Write((byte)token);
            w.Write((ushort)(count < 0 ? status & ~0x10 : status));
            w.Write((ushort)command);
            w.Write(Math.Max(count, 0));
        }
    }
}
