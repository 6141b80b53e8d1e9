// Stands in for the wire side of Microsoft SQL Server: TDS packets and the tokens of a response
// (COLMETADATA, ROW, DONE, ERROR, ENVCHANGE, LOGINACK, RETURNVALUE, TABNAME, COLINFO).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
	// A column or parameter type as it goes on the wire.
	class TdsType
	{
		public byte Type;       // 0x26 INTN, 0x68 BITN, 0x6D FLTN, 0x6A DECIMALN, 0x6F DATETIMN, 0x24 GUID, 0xE7 NVARCHAR, 0xA5 VARBINARY
		public int Len;         // fixed length, or 0xFFFF for PLP
		public byte Prec = 18, Scale;

		public static TdsType Int(int len) { TdsType t = new TdsType(); t.Type = 0x26; t.Len = len; return t; }
		public static TdsType Make(byte type, int len) { TdsType t = new TdsType(); t.Type = type; t.Len = len; return t; }
	}

	class Column
	{
		public string Name;
		public TdsType T;
		public bool Nullable = true, Identity, Updatable, Key;
		public int Table;
		public string BaseColumn;
	}

	class TdsStream
	{
		NetworkStream ns;
		public int PacketSize = 4096;
		byte packetId = 1;

		public TdsStream(NetworkStream s)
		{
			ns = s;
		}

		void ReadFull(byte[] b, int off, int len)
		{
			while (len > 0)
			{
				int r = ns.Read(b, off, len);
				if (r <= 0) throw new EndOfStreamException();
				off += r;
				len -= r;
			}
		}

		// One whole message (all its packets); null when the client has gone.
		public byte[] Read(out byte type, out byte status)
		{
			MemoryStream ms = new MemoryStream();
			type = 0;
			status = 0;
			byte[] h = new byte[8];
			bool first = true;
			try
			{
				while (true)
				{
					ReadFull(h, 0, 8);
					int len = (h[2] << 8) | h[3];
					byte[] body = new byte[len - 8];
					ReadFull(body, 0, body.Length);
					ms.Write(body, 0, body.Length);
					if (first) { type = h[0]; status = h[1]; first = false; }
					if ((h[1] & 1) != 0) break;
				}
			}
			catch (IOException) { return null; }
			return ms.ToArray();
		}

		public void Write(byte type, byte[] data)
		{
			int max = PacketSize - 8, off = 0;
			do
			{
				int len = Math.Min(max, data.Length - off);
				bool last = off + len >= data.Length;
				// The SPID field in header bytes 4 and 5 stays zero in this stub, where SQL Server
				// fills in the session's process id.
				byte[] p = new byte[len + 8];
				p[0] = type;
				p[1] = (byte)(last ? 1 : 0);
				p[2] = (byte)((len + 8) >> 8);
				p[3] = (byte)(len + 8);
				p[6] = packetId++;
				Buffer.BlockCopy(data, off, p, 8, len);
				ns.Write(p, 0, p.Length);
				off += len;
			}
			while (off < data.Length);
		}
	}

	class TokenWriter
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w;
		long lastDone = -1;
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		public TokenWriter()
		{
			w = new BinaryWriter(ms, Encoding.Unicode);
		}

		public byte[] ToArray() { return ms.ToArray(); }
		public long Length { get { return ms.Length; } }

		public void U8(int v) { w.Write((byte)v); }
		public void U16(int v) { w.Write((ushort)v); }
		public void I32(int v) { w.Write(v); }
		public void I64(long v) { w.Write(v); }
		public void Bytes(byte[] b) { w.Write(b); }

		public void BVarChar(string s)
		{
			s = s ?? "";
			U8(s.Length);
			w.Write(Encoding.Unicode.GetBytes(s));
		}

		public void UsVarChar(string s)
		{
			U16(s.Length);
			w.Write(Encoding.Unicode.GetBytes(s));
		}

		// a token with a 2-byte length prefix
		void WithLength(byte token, Action<TokenWriter> body)
		{
			TokenWriter inner = new TokenWriter();
			body(inner);
			byte[] b = inner.ToArray();
			U8(token);
			U16(b.Length);
			Bytes(b);
		}

		public void EnvChange(int type, string newValue, string oldValue)
		{
			WithLength(0xE3, delegate(TokenWriter x) { x.U8(type); x.BVarChar(newValue); x.BVarChar(oldValue); });
		}

		public void EnvChangeBytes(int type, byte[] newValue, byte[] oldValue)
		{
			WithLength(0xE3, delegate(TokenWriter x)
			{
				x.U8(type);
				x.U8(newValue.Length); x.Bytes(newValue);
				x.U8(oldValue.Length); x.Bytes(oldValue);
			});
		}

		public void Message(bool error, int number, int cls, string text, string proc)
		{
			WithLength((byte)(error ? 0xAA : 0xAB), delegate(TokenWriter x)
			{
				// State and line number are always 1 in this stub, where SQL Server sends the
				// actual state of the error and the line of the failing statement.
				x.I32(number); x.U8(1); x.U8(cls);
				x.UsVarChar(text);
				// The server name is a fixed string here, not the instance name that SQL Server
				// reports.
				x.BVarChar("SITEKEEPER");
				x.BVarChar(proc ?? "");
				x.I32(1);
			});
		}

		public void LoginAck()
		{
			WithLength(0xAD, delegate(TokenWriter x)
			{
				x.U8(1);
				// The TDS version and the program version are fixed here, whatever the client
				// asked for at login; SQL Server negotiates the TDS version and reports its own
				// build.
				x.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
				x.BVarChar("Microsoft SQL Server");
				x.Bytes(new byte[] { 8, 0, 0x07, 0xF7 });
			});
		}

		public void Done(int token, int status, int curCmd, long count)
		{
			lastDone = ms.Length;
			U8(token); U16(status); U16(curCmd); I64(count);
		}

		// Clears the MORE bit of the last DONE if it ends the stream, else adds a final DONE.
		public void Finish(bool error)
		{
			if (lastDone >= 0 && lastDone + 13 == ms.Length && ms.GetBuffer()[lastDone] == 0xFD)
			{
				byte[] buf = ms.GetBuffer();
				buf[lastDone + 1] &= 0xFE;
				if (error) buf[lastDone + 1] |= 0x02;
				return;
			}
			Done(0xFD, error ? 2 : 0, 0, 0);
		}

		public void TypeInfo(TdsType t)
		{
			U8(t.Type);
			switch (t.Type)
			{
				case 0x6A:
				case 0x6C:
					// DECIMAL and NUMERIC always take 17 bytes in this stub, both here and in each
					// value that Value writes; SQL Server uses 5, 9, 13 or 17 bytes, by precision.
					U8(17); U8(t.Prec); U8(t.Scale);
					break;
				case 0xE7:
				case 0xEF:
				case 0xA7:
				case 0xAF:
					U16(t.Len);
					Bytes(Collation);
					break;
				case 0xA5:
				case 0xAD:
					U16(t.Len);
					break;
				default:
					U8(t.Len);
					break;
			}
		}

		public void ColMetaData(List<Column> cols)
		{
			U8(0x81);
			U16(cols.Count);
			foreach (Column c in cols)
			{
				I32(0);
				int flags = (c.Nullable ? 1 : 0) | (c.Updatable ? 0x08 : 0) | (c.Identity ? 0x10 : 0);
				U16(flags);
				TypeInfo(c.T);
				BVarChar(c.Name);
			}
		}

		public void TabNameColInfo(List<Column> cols, string table)
		{
			WithLength(0xA4, delegate(TokenWriter x) { x.U8(1); x.UsVarChar(table); });
			WithLength(0xA5, delegate(TokenWriter x)
			{
				for (int i = 0; i < cols.Count; i++)
				{
					Column c = cols[i];
					x.U8(i + 1);
					x.U8(c.Table);
					int st = (c.Table == 0 ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (c.BaseColumn != null && c.BaseColumn != c.Name ? 0x20 : 0);
					x.U8(st);
					if ((st & 0x20) != 0) x.BVarChar(c.BaseColumn);
				}
			});
		}

		public void Row(List<Column> cols, object[] values)
		{
			U8(0xD1);
			for (int i = 0; i < cols.Count; i++)
				Value(cols[i].T, values[i]);
		}

		public void ReturnValue(int ordinal, string name, TdsType t, object value)
		{
			U8(0xAC);
			U16(ordinal);
			BVarChar(name);
			U8(1);
			I32(0);
			U16(1);
			TypeInfo(t);
			Value(t, value);
		}

		public static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

		public void Value(TdsType t, object v)
		{
			bool isNull = v == null || v is DBNull;
			switch (t.Type)
			{
				case 0x26:
					if (isNull) { U8(0); return; }
					U8(t.Len);
					long l = Convert.ToInt64(v, CultureInfo.InvariantCulture);
					if (t.Len == 1) U8((int)l);
					else if (t.Len == 2) w.Write((short)l);
					else if (t.Len == 4) w.Write((int)l);
					else w.Write(l);
					return;
				case 0x68:
					if (isNull) { U8(0); return; }
					U8(1);
					U8(Convert.ToInt64(v, CultureInfo.InvariantCulture) != 0 ? 1 : 0);
					return;
				case 0x6D:
					if (isNull) { U8(0); return; }
					U8(8);
					w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture));
					return;
				case 0x6A:
				case 0x6C:
					if (isNull) { U8(0); return; }
					decimal d = Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), t.Scale);
					for (int s = 0; s < t.Scale; s++) d *= 10;
					d = decimal.Truncate(d);
					int[] bits = decimal.GetBits(d);
					U8(17);
					U8(d < 0 ? 0 : 1);
					I32(bits[0]); I32(bits[1]); I32(bits[2]); I32(0);
					return;
				case 0x6F:
					if (isNull) { U8(0); return; }
					DateTime dt = ToDateTime(v);
					U8(8);
					I32((int)(dt.Date - Base1900).TotalDays);
					w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
					return;
				case 0x24:
					if (isNull) { U8(0); return; }
					U8(16);
					Bytes(v is Guid ? ((Guid)v).ToByteArray() : new Guid(v.ToString()).ToByteArray());
					return;
				case 0xA5:
				case 0xE7:
					byte[] b = null;
					if (!isNull)
						b = t.Type == 0xA5 ? (v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString())) : Encoding.Unicode.GetBytes(ToText(v));
					if (t.Len == 0xFFFF)
					{
						if (isNull) { I64(-1); return; }
						I64(b.Length);
						if (b.Length > 0) { I32(b.Length); Bytes(b); }
						I32(0);
						return;
					}
					if (isNull) { U16(0xFFFF); return; }
					U16(b.Length);
					Bytes(b);
					return;
			}
			throw new InvalidOperationException("type " + t.Type);
		}

		public static string ToText(object v)
		{
			if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			if (v is bool) return (bool)v ? "1" : "0";
			if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
			if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public static DateTime ToDateTime(object v)
		{
			if (v is DateTime) return (DateTime)v;
			string s = v.ToString().Trim();
			DateTime dt;
			string[] formats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss" };
			if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
			return DateTime.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
