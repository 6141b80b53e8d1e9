// Stands in for one SQL Server connection: PRELOGIN, LOGIN7, SQL batches, RPC (sp_executesql and
// stored procedures), transaction-manager requests and connection reset, running the statements
// on the SQLite file of the current database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	class Scope
	{
		public Dictionary<string, object> Vars = new Dictionary<string, object>();
		public Dictionary<string, string> Types = new Dictionary<string, string>();
		public bool InProc;
		// outer #tables hidden while a procedure has its own of the same name: { name, hidden name }
		public List<string[]> Shadowed = new List<string[]>();
	}

	class ReturnSignal : Exception
	{
		public int Status;

		public ReturnSignal(int status)
		{
			Status = status;
		}
	}

	class ProcArg
	{
		public string Name;
		public object Value;
		public bool Output;
		public TdsType Type;
		public string CallerVar;
	}

	partial class Session
	{
		TcpClient client;
		TdsStream io;
		TokenWriter tw;
		SqliteConnection db;
		string dbName, loginDb;
		bool noCount, fmtOnly, browse;
		long lastIdentity;
		long lastRowCount;
		long tranId;
		bool inTran;
		List<string> attached = new List<string>();
		Dictionary<string, string> identityCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public Session(TcpClient c)
		{
			client = c;
			io = new TdsStream(c.GetStream());
		}

		#region Requests

		public void Run()
		{
			try
			{
				while (true)
				{
					byte type, status;
					byte[] msg = io.Read(out type, out status);
					if (msg == null) break;
					tw = new TokenWriter();
					if (type == 0x12)
					{
						PreLogin();
						continue;
					}
					if (type == 0x10)
					{
						if (!Login(msg)) break;
						continue;
					}
					if ((status & 0x18) != 0 && db != null)
						Reset();
					if (type == 0x06)
					{
						tw.Done(0xFD, 0x20, 0, 0);
						io.Write(4, tw.ToArray());
						continue;
					}
					int off = HeadersLength(msg);
					if (type == 0x01)
						Batch(Encoding.Unicode.GetString(msg, off, msg.Length - off));
					else if (type == 0x03)
						Rpc(msg, off);
					else if (type == 0x0E)
						TransactionRequest(msg, off);
					else
					{
						tw.Message(true, 4002, 16, "The incoming tabular data stream (TDS) protocol stream is incorrect.", null);
						tw.Finish(true);
					}
					io.Write(4, tw.ToArray());
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException) && !(e is SocketException) && !(e is ObjectDisposedException))
					Console.Error.WriteLine("session: " + e);
			}
			finally
			{
				if (db != null) db.Close();
				client.Close();
			}
		}

		static int HeadersLength(byte[] msg)
		{
			if (msg.Length < 4) return 0;
			int len = BitConverter.ToInt32(msg, 0);
			return len >= 4 && len <= msg.Length && len < 1000 ? len : 0;
		}

		void PreLogin()
		{
			// VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
			byte[] data = {
				0x00, 0x00, 0x1A, 0x00, 0x06,
				0x01, 0x00, 0x20, 0x00, 0x01,
				0x02, 0x00, 0x21, 0x00, 0x01,
				0x03, 0x00, 0x22, 0x00, 0x04,
				0x04, 0x00, 0x26, 0x00, 0x01,
				0xFF,
				0x08, 0x00, 0x07, 0xF7, 0x00, 0x00,
				0x02,
				0x00,
				0x00, 0x00, 0x00, 0x00,
				0x00 };
			io.Write(4, data);
		}

		static string LoginString(byte[] m, int at)
		{
			int off = BitConverter.ToUInt16(m, at), len = BitConverter.ToUInt16(m, at + 2);
			return Encoding.Unicode.GetString(m, off, len * 2);
		}

		bool Login(byte[] m)
		{
			int packetSize = BitConverter.ToInt32(m, 8);
			string user = LoginString(m, 40);
			int pOff = BitConverter.ToUInt16(m, 44), pLen = BitConverter.ToUInt16(m, 46) * 2;
			byte[] pw = new byte[pLen];
			for (int i = 0; i < pLen; i++)
			{
				int b = m[pOff + i] ^ 0xA5;
				pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
			}
			string password = Encoding.Unicode.GetString(pw);
			string database = LoginString(m, 68);
			if (database.Length == 0) database = "master";
			// Only the single login and password from the settings are accepted, and any other
			// user name gets error 18456; SQL Server instead checks the login against its own
			// logins.
			if (user != Program.Login || password != Program.Password)
			{
				tw.Message(true, 18456, 14, "Login failed for user '" + user + "'.", null);
				tw.Done(0xFD, 2, 0, 0);
				io.Write(4, tw.ToArray());
				return false;
			}
			try
			{
				db = Databases.Open(database);
			}
			catch (SqlError)
			{
				tw.Message(true, 4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.", null);
				tw.Message(true, 18456, 14, "Login failed for user '" + user + "'.", null);
				tw.Done(0xFD, 2, 0, 0);
				io.Write(4, tw.ToArray());
				return false;
			}
			dbName = loginDb = Databases.NameOf(database);
			tw.EnvChange(1, dbName, "master");
			tw.Message(false, 5701, 0, "Changed database context to '" + dbName + "'.", null);
			tw.EnvChangeBytes(7, TokenWriter.Collation, new byte[0]);
			tw.LoginAck();
			if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
			tw.EnvChange(4, packetSize.ToString(), "4096");
			tw.Done(0xFD, 0, 0, 0);
			io.Write(4, tw.ToArray());
			io.PacketSize = packetSize;
			return true;
		}

		// sp_reset_connection: back to the login database, no transaction, no temp tables.
		void Reset()
		{
			db.Close();
			db = Databases.Open(loginDb);
			dbName = loginDb;
			inTran = false;
			noCount = fmtOnly = browse = false;
			attached.Clear();
			identityCache.Clear();
			tw.EnvChangeBytes(18, new byte[0], new byte[0]);
		}

		void Batch(string text)
		{
			bool error = false;
			try
			{
				RunText(text, new Scope());
			}
			catch (Exception e)
			{
				Error(e);
				error = true;
			}
			Detach();
			tw.Finish(error);
		}

		void Error(Exception e)
		{
			SqlError se = ToSqlError(e);
			tw.Message(true, se.Number, se.Class, se.Message, null);
		}

		void TransactionRequest(byte[] m, int off)
		{
			int req = BitConverter.ToUInt16(m, off);
			bool error = false;
			byte[] id = BitConverter.GetBytes(tranId);
			try
			{
				if (req == 5)
				{
					Databases.Exec(db, "BEGIN");
					inTran = true;
					tranId++;
					tw.EnvChangeBytes(8, BitConverter.GetBytes(tranId), new byte[0]);
				}
				else if (req == 7 || req == 8)
				{
					if (inTran)
					{
						try { Databases.Exec(db, req == 7 ? "COMMIT" : "ROLLBACK"); }
						catch (SqliteException) { if (req == 7) throw; }
					}
					inTran = false;
					tw.EnvChangeBytes(req == 7 ? 9 : 10, new byte[0], id);
				}
			}
			catch (Exception e)
			{
				Error(e);
				error = true;
			}
			tw.Done(0xFD, error ? 2 : 0, 0, 0);
		}

		#endregion

		#region RPC

		void Rpc(byte[] m, int p)
		{
			string name;
			int nameLen = BitConverter.ToUInt16(m, p);
			p += 2;
			if (nameLen == 0xFFFF)
			{
				int procId = BitConverter.ToUInt16(m, p);
				p += 2;
				// Of the numbered procedure ids, only 10 is recognised here, as sp_executesql; SQL
				// Server also runs the others, which this stub turns into a name such as "#12" for
				// CallProc.
				name = procId == 10 ? "sp_executesql" : "#" + procId;
			}
			else
			{
				name = Encoding.Unicode.GetString(m, p, nameLen * 2);
				p += nameLen * 2;
			}
			p += 2;
			List<ProcArg> args = new List<ProcArg>();
			bool error = false;
			int status = 0;
			try
			{
				while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF)
				{
					ProcArg a = new ProcArg();
					int nl = m[p++];
					a.Name = Encoding.Unicode.GetString(m, p, nl * 2);
					p += nl * 2;
					a.Output = (m[p++] & 1) != 0;
					a.Value = ReadParam(m, ref p, out a.Type);
					args.Add(a);
				}
				if (name == "sp_executesql")
				{
					Scope sc = new Scope();
					sc.InProc = true;
					// The parameter definition string in args[1] is never read, so the declared
					// parameter types are not checked as SQL Server checks them. Each value is
					// bound from index 2 under its lower-cased name.
					for (int i = 2; i < args.Count; i++)
						sc.Vars[args[i].Name.ToLowerInvariant()] = args[i].Value;
					List<string> temps = TempTables();
					try
					{
						RunText(Convert.ToString(args[0].Value), sc);
					}
					finally
					{
						DropNewTemps(temps, sc);
					}
				}
				else
					status = CallProc(name, args, true);
			}
			catch (Exception e)
			{
				Error(e);
				error = true;
			}
			Detach();
			if (!error)
			{
				tw.U8(0x79);
				tw.I32(status);
				for (int i = 0; i < args.Count; i++)
					if (args[i].Output)
						tw.ReturnValue(i, args[i].Name, args[i].Type, args[i].Value);
			}
			tw.Done(0xFE, error ? 2 : 0, 0xE0, 0);
		}

		static object ReadParam(byte[] m, ref int p, out TdsType t)
		{
			byte type = m[p++];
			t = new TdsType();
			t.Type = type;
			switch (type)
			{
				case 0x30: t.Type = 0x26; t.Len = 1; p += 1; return (long)m[p - 1];
				case 0x34: t.Type = 0x26; t.Len = 2; p += 2; return (long)BitConverter.ToInt16(m, p - 2);
				case 0x38: t.Type = 0x26; t.Len = 4; p += 4; return (long)BitConverter.ToInt32(m, p - 4);
				case 0x7F: t.Type = 0x26; t.Len = 8; p += 8; return BitConverter.ToInt64(m, p - 8);
				case 0x32: t.Type = 0x68; t.Len = 1; p += 1; return (long)m[p - 1];
				case 0x3E: t.Type = 0x6D; t.Len = 8; p += 8; return BitConverter.ToDouble(m, p - 8);
				case 0x26:
				case 0x68:
				case 0x6D:
				case 0x6F:
				case 0x24:
				case 0x6E:
					{
						t.Len = m[p++];
						int len = m[p++];
						if (len == 0) return DBNull.Value;
						int at = p;
						p += len;
						// Integer parameters of every width become long, and bit parameters become
						// 0 or 1, because SQLite has no narrower integer storage.
						if (type == 0x26) return len == 1 ? (long)m[at] : len == 2 ? (long)BitConverter.ToInt16(m, at) : len == 4 ? (long)BitConverter.ToInt32(m, at) : BitConverter.ToInt64(m, at);
						if (type == 0x68) return (long)(m[at] != 0 ? 1 : 0);
						if (type == 0x6D) return len == 4 ? (double)BitConverter.ToSingle(m, at) : BitConverter.ToDouble(m, at);
						if (type == 0x24) { byte[] g = new byte[16]; Buffer.BlockCopy(m, at, g, 0, 16); return new Guid(g).ToString().ToUpperInvariant(); }
						if (type == 0x6E)
						{
							long money = len == 4 ? BitConverter.ToInt32(m, at) : ((long)BitConverter.ToInt32(m, at) << 32) | BitConverter.ToUInt32(m, at + 4);
							t.Type = 0x6A; t.Len = 17; t.Prec = 19; t.Scale = 4;
							// Money values go on as double, scaled down by 10000, so they lose the
							// exact fixed-point value that SQL Server keeps.
							return money / 10000.0;
						}
						DateTime dt;
						if (len == 4)
							dt = TokenWriter.Base1900.AddDays(BitConverter.ToUInt16(m, at)).AddMinutes(BitConverter.ToUInt16(m, at + 2));
						else
							dt = TokenWriter.Base1900.AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, at + 4) / 0.3));
						t.Len = 8;
						// Datetime parameters go to SQLite as "yyyy-MM-dd HH:mm:ss.fff" text, not
						// as a date value.
						return dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
					}
				case 0x6A:
				case 0x6C:
					{
						t.Len = m[p++]; t.Prec = m[p++]; t.Scale = m[p++];
						int len = m[p++];
						if (len == 0) return DBNull.Value;
						bool positive = m[p] == 1;
						decimal d = new decimal(BitConverter.ToInt32(m, p + 1), len > 5 ? BitConverter.ToInt32(m, p + 5) : 0, len > 9 ? BitConverter.ToInt32(m, p + 9) : 0, !positive, t.Scale);
						p += len;
						// Decimal parameters are turned into double. A value with more significant
						// digits than a double holds is rounded, while SQL Server keeps it exact.
						return (double)d;
					}
				case 0x28:
				case 0x29:
				case 0x2A:
				case 0x2B:
					{
						int scale = type == 0x28 ? 0 : m[p++];
						int len = m[p++];
						if (len == 0) return DBNull.Value;
						int at = p;
						p += len;
						long days = 0;
						long ticks = 0;
						// The newer date and time types all reach the statement as datetime text
						// cut to milliseconds. The last two bytes of the 0x2B form are skipped, so
						// its offset is dropped.
						int tl = len - (type == 0x28 ? 0 : 3) - (type == 0x2B ? 2 : 0);
						if (type != 0x28)
						{
							for (int i = tl - 1; i >= 0; i--) ticks = (ticks << 8) | m[at + i];
							for (int i = scale; i < 7; i++) ticks *= 10;
						}
						if (type != 0x29)
						{
							int dOff = at + (type == 0x28 ? 0 : tl);
							days = m[dOff] | (m[dOff + 1] << 8) | (m[dOff + 2] << 16);
						}
						t.Type = 0x6F; t.Len = 8;
						return new DateTime(1, 1, 1).AddDays(days).AddTicks(ticks).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
					}
				case 0xE7:
				case 0xEF:
				case 0xA7:
				case 0xAF:
				case 0xA5:
				case 0xAD:
					{
						t.Len = BitConverter.ToUInt16(m, p);
						p += 2;
						bool chars = type != 0xA5 && type != 0xAD;
						if (chars) p += 5;
						byte[] data;
						if (t.Len == 0xFFFF)
							data = ReadPlp(m, ref p);
						else
						{
							int len = BitConverter.ToUInt16(m, p);
							p += 2;
							if (len == 0xFFFF) data = null;
							else { data = new byte[len]; Buffer.BlockCopy(m, p, data, 0, len); p += len; }
						}
						if (type == 0xEF || type == 0xAF) t.Type = 0xE7;
						if (type == 0xA7 || type == 0xAF) { t.Type = 0xE7; t.Len = 8000; }
						if (type == 0xAD) t.Type = 0xA5;
						if (data == null) return DBNull.Value;
						if (!chars) return data;
						return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.GetEncoding(1252).GetString(data);
					}
				case 0x63:
				case 0x23:
				case 0x22:
					{
						p += 4;
						if (type != 0x22) p += 5;
						int len = BitConverter.ToInt32(m, p);
						p += 4;
						t.Type = type == 0x22 ? (byte)0xA5 : (byte)0xE7;
						t.Len = 0xFFFF;
						if (len < 0) return DBNull.Value;
						byte[] data = new byte[len];
						Buffer.BlockCopy(m, p, data, 0, len);
						p += len;
						if (type == 0x22) return data;
						return type == 0x63 ? Encoding.Unicode.GetString(data) : Encoding.GetEncoding(1252).GetString(data);
					}
			}
			throw new SqlError(8016, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Parameter type 0x" + type.ToString("X2") + " is not supported.");
		}

		static byte[] ReadPlp(byte[] m, ref int p)
		{
			ulong total = BitConverter.ToUInt64(m, p);
			p += 8;
			if (total == ulong.MaxValue) return null;
			MemoryStream ms = new MemoryStream();
			while (true)
			{
				int len = BitConverter.ToInt32(m, p);
				p += 4;
				if (len == 0) break;
				ms.Write(m, p, len);
				p += len;
			}
			return ms.ToArray();
		}

		#endregion
	}
}
