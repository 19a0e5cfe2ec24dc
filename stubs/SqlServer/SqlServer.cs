// Stands in for SQL Server Express (instance SQLEXPRESS) on this machine: answers the SQL Browser on UDP 127.0.0.1:1434,
// speaks TDS on TCP 127.0.0.1:14330 (no encryption, any login) and hands storage and SQL to SQLite, one file per database
// in the data folder given on the command line (or in SQLSERVER_DATA), translating the T-SQL that the project sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

static class SqlServer
{
	const int Port = 14330;
	static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
	static readonly DateTime Epoch = new DateTime(1900, 1, 1);
	static string data;

	static void Main(string[] args)
	{
		data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SQLSERVER_DATA");
		Directory.CreateDirectory(data);
		new Thread(Browser) { IsBackground = true }.Start();
		TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
		listener.Start();
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Session(client)) { IsBackground = true }.Start();
		}
	}

	// SQL Browser: "\x04 INSTANCE\0" gets the instance's TCP port.
	static void Browser()
	{
		UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1434));
		while (true)
		{
			IPEndPoint from = null;
			byte[] request = udp.Receive(ref from);
			string instance = Encoding.ASCII.GetString(request, 1, request.Length - 1).TrimEnd('\0');
			byte[] text = Encoding.ASCII.GetBytes("ServerName;localhost;InstanceName;" + instance + ";IsClustered;No;Version;15.0.2000.5;tcp;" + Port + ";;");
			MemoryStream reply = new MemoryStream();
			reply.WriteByte(5);
			new BinaryWriter(reply).Write((ushort)text.Length);
			reply.Write(text);
			udp.Send(reply.ToArray(), (int)reply.Length, from);
		}
	}

	static void Session(TcpClient client)
	{
		Stream stream = client.GetStream();
		SqliteConnection db = null;
		try
		{
			byte[] m;
			int type;
			while ((m = Read(stream, out type)) != null)
			{
				Reply r = new Reply();
				if (type == 0x12)
				{
					// PRELOGIN: VERSION 15.0.2000, ENCRYPTION 2 (not supported), INSTOPT 0 (instance ok)
					r.Bytes(0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2, 0);
				}
				else if (type == 0x10)
				{
					// This stub accepts any login and uses only the requested database, with
					// master when none is given. SQL Server, in contrast, checks the credentials
					// and refuses a failed login.
					string name = Unicode(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70));
					db = Open(name == "" ? "master" : name);
					r.UseDatabase(name, "master");
					r.Bytes(0xE3, 8, 0, 7, 5);
					r.Bytes(Collation);
					r.Bytes(0);
					string program = "Microsoft SQL Server";
					r.Bytes(0xAD);
					r.W.Write((ushort)(10 + 2 * program.Length));
					r.Bytes(1, 0x74, 0, 0, 4);
					r.BText(program);
					r.Bytes(15, 0, 0x07, 0xD0);
					r.Done(0, 0, 0);
				}
				else if (type == 1)
				{
					int p = BitConverter.ToInt32(m, 0);
					Execute(ref db, Unicode(m, p, (m.Length - p) / 2), new List<KeyValuePair<string, object>>(), r);
				}
				else if (type == 3)
				{
					Rpc(ref db, m, r);
				}
				Write(stream, r.Stream.ToArray());
			}
		}
		catch (IOException)
		{
		}
		finally
		{
			if (db != null) db.Dispose();
			client.Close();
		}
	}

	// RPC: only sp_executesql (procedure id 10) with @stmt, @params and the typed parameters.
	static void Rpc(ref SqliteConnection db, byte[] m, Reply r)
	{
		int p = BitConverter.ToInt32(m, 0);
		// Only sp_executesql is run here. Any other procedure call gets error 2812, where SQL
		// Server would run a procedure that exists.
		if (BitConverter.ToUInt16(m, p) != 0xFFFF || BitConverter.ToUInt16(m, p + 2) != 10)
		{
			r.Error(2812, "Could not find stored procedure.");
			return;
		}
		p += 6;
		List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
		while (p < m.Length)
		{
			string name = Unicode(m, p + 1, m[p]);
			p += 2 + 2 * m[p];
			byte type = m[p++];
			object value = null;
			if (type == 0xE7)
			{
				int length = BitConverter.ToUInt16(m, p + 7);
				p += 9;
				if (length != 0xFFFF)
				{
					value = Encoding.Unicode.GetString(m, p, length);
					p += length;
				}
			}
			else
			{
				int scale = type == 0x6A || type == 0x6C ? m[p + 2] : 0;
				p += type == 0x6A || type == 0x6C ? 3 : 1;
				int length = m[p++];
				if (length > 0 && type == 0x26) value = length == 4 ? BitConverter.ToInt32(m, p) : BitConverter.ToInt64(m, p);
				if (length > 0 && type == 0x68) value = m[p] != 0;
				if (length > 0 && type == 0x6F) value = Epoch.AddDays(BitConverter.ToInt32(m, p)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, p + 4) / 0.3));
				if (length > 0 && (type == 0x6A || type == 0x6C))
				{
					byte[] b = new byte[16];
					Array.Copy(m, p + 1, b, 0, length - 1);
					value = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), m[p] == 0, (byte)scale);
				}
				p += length;
			}
			parameters.Add(new KeyValuePair<string, object>(name, value));
		}
		Execute(ref db, (string)parameters[0].Value, parameters.GetRange(2, parameters.Count - 2), r);
	}

	static void Execute(ref SqliteConnection db, string sql, List<KeyValuePair<string, object>> parameters, Reply r)
	{
		sql = Regex.Replace(sql, @"\[([^\]]*)\]", "\"$1\"");
		sql = Regex.Replace(sql, @"(?<![\w'])N'", "'");
		sql = Regex.Replace(sql, @"@@identity", "last_insert_rowid()", RegexOptions.IgnoreCase);
		sql = Regex.Replace(sql, @"@\w+", v => v.Value.ToLowerInvariant());
		sql = Regex.Replace(sql, @"\b\w+\s+IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?", "INTEGER", RegexOptions.IgnoreCase);
		sql = Regex.Replace(sql, @"\bsysobjects\b", "(SELECT name, 'U' AS type FROM sqlite_master WHERE type = 'table')", RegexOptions.IgnoreCase);
		Match use = Regex.Match(sql, @"^\s*(CREATE\s+DATABASE|USE)\s+""?(\w+)""?\s*;?", RegexOptions.IgnoreCase);
		if (use.Success)
		{
			SqliteConnection opened = Open(use.Groups[2].Value);
			if (use.Groups[1].Value.ToUpperInvariant() == "USE")
			{
				r.UseDatabase(use.Groups[2].Value, Path.GetFileNameWithoutExtension(db.DataSource));
				db.Dispose();
				db = opened;
			}
			else
			{
				opened.Dispose();
			}
			sql = sql.Substring(use.Length);
		}
		if (sql.Trim() == "")
		{
			r.Done(0, 0, 0);
			return;
		}
		try
		{
			using (SqliteCommand command = db.CreateCommand())
			{
				command.CommandText = sql;
				foreach (KeyValuePair<string, object> parameter in parameters)
				{
					command.Parameters.AddWithValue(parameter.Key.ToLowerInvariant(), parameter.Value ?? DBNull.Value);
				}
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					do
					{
						if (reader.FieldCount > 0) r.Rows(reader);
					}
					while (reader.NextResult());
					if (reader.RecordsAffected >= 0) r.Done(0x10, 0xC3, reader.RecordsAffected);
					else r.Done(0, 0, 0);
				}
			}
		}
		catch (Exception e)
		{
			// Every failure is reported as error 50000 with SQLite's message. SQL Server reports
			// the specific error number and its own message text.
			r.Error(50000, e.Message);
		}
	}

	static SqliteConnection Open(string name)
	{
		SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(data, name.ToLowerInvariant() + ".db"));
		connection.Open();
		return connection;
	}

	static string Unicode(byte[] m, int offset, int chars)
	{
		return Encoding.Unicode.GetString(m, offset, 2 * chars);
	}

	// One TDS message: packets of an 8-byte header (type, status with 1 = last, big-endian length, ...) and data.
	static byte[] Read(Stream stream, out int type)
	{
		MemoryStream message = new MemoryStream();
		byte[] header = new byte[8];
		type = 0;
		do
		{
			if (stream.ReadAtLeast(header, 8, false) < 8) return null;
			type = header[0];
			byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
			stream.ReadExactly(body);
			message.Write(body);
		}
		while ((header[1] & 1) == 0);
		return message.ToArray();
	}

	static void Write(Stream stream, byte[] body)
	{
		int id = 1;
		for (int offset = 0; offset == 0 || offset < body.Length; offset += 4000)
		{
			int length = Math.Min(4000, body.Length - offset);
			int last = offset + length >= body.Length ? 1 : 0;
			stream.Write(new byte[] { 4, (byte)last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id++, 0 });
			stream.Write(body, offset, length);
		}
	}

	// The tokens of a reply.
	class Reply
	{
		public MemoryStream Stream = new MemoryStream();
		public BinaryWriter W;

		public Reply()
		{
			W = new BinaryWriter(Stream);
		}

		public void Bytes(params byte[] bytes)
		{
			W.Write(bytes);
		}

		public void BText(string text)
		{
			W.Write((byte)text.Length);
			W.Write(Encoding.Unicode.GetBytes(text));
		}

		public void UseDatabase(string name, string old)
		{
			W.Write((byte)0xE3);
			W.Write((ushort)(3 + 2 * (name.Length + old.Length)));
			W.Write((byte)1);
			BText(name);
			BText(old);
		}

		public void Done(ushort status, ushort command, long count)
		{
			W.Write((byte)0xFD);
			W.Write(status);
			W.Write(command);
			W.Write(count);
		}

		public void Error(int number, string message)
		{
			W.Write((byte)0xAA);
			W.Write((ushort)(14 + 2 * message.Length));
			W.Write(number);
			Bytes(1, 16);
			W.Write((ushort)message.Length);
			W.Write(Encoding.Unicode.GetBytes(message));
			Bytes(0, 0);
			W.Write(1);
			Done(2, 0, 0);
		}

		// A result set: columns typed from their declared SQLite type (else from the first value; decimals with scale 4), rows, DONE.
		public void Rows(SqliteDataReader reader)
		{
			int n = reader.FieldCount;
			char[] kinds = new char[n];
			W.Write((byte)0x81);
			W.Write((ushort)n);
			for (int i = 0; i < n; i++)
			{
				string type = reader.GetDataTypeName(i).ToUpperInvariant();
				// Column types are inferred from SQLite's declared type names. As a result,
				// decimals always go out with precision 38 and scale 4, and any type that is not
				// recognized goes out as nvarchar. SQL Server instead sends each column's own
				// type, precision and scale.
				kinds[i] = type.Contains("BIGINT") ? 'l' : type.Contains("BIT") ? 'b' : type.Contains("INT") ? 'i'
					: type.Contains("DEC") || type.Contains("NUM") || type.Contains("MONEY") ? 'd' : type.Contains("DATE") ? 't' : 's';
				W.Write(0);
				W.Write((ushort)1);
				switch (kinds[i])
				{
					case 'l': Bytes(0x26, 8); break;
					case 'i': Bytes(0x26, 4); break;
					case 'b': Bytes(0x68, 1); break;
					case 'd': Bytes(0x6A, 17, 38, 4); break;
					case 't': Bytes(0x6F, 8); break;
					default: Bytes(0xE7, 0x40, 0x1F); Bytes(Collation); break;
				}
				BText(reader.GetName(i));
			}
			long count = 0;
			while (reader.Read())
			{
				count++;
				W.Write((byte)0xD1);
				for (int i = 0; i < n; i++)
				{
					if (reader.IsDBNull(i))
					{
						if (kinds[i] == 's') W.Write((ushort)0xFFFF);
						else W.Write((byte)0);
						continue;
					}
					switch (kinds[i])
					{
						case 'l': Bytes(8); W.Write(reader.GetInt64(i)); break;
						case 'i': Bytes(4); W.Write(reader.GetInt32(i)); break;
						case 'b': Bytes(1); W.Write(reader.GetBoolean(i)); break;
						case 'd':
							decimal value = Math.Round(reader.GetDecimal(i), 4);
							int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(value) * 10000));
							Bytes(17, (byte)(value < 0 ? 0 : 1));
							W.Write(bits[0]);
							W.Write(bits[1]);
							W.Write(bits[2]);
							W.Write(0);
							break;
						case 't':
							DateTime time = reader.GetDateTime(i);
							Bytes(8);
							W.Write((int)(time.Date - Epoch).TotalDays);
							W.Write((int)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
							break;
						default:
							byte[] text = Encoding.Unicode.GetBytes(reader.GetString(i));
							W.Write((ushort)text.Length);
							W.Write(text);
							break;
					}
				}
			}
			Done(0x11, 0xC1, count);
		}
	}
}
