// Stands in for SQL Server's statement execution: runs parsed T-SQL statements on SQLite,
// types the result columns the way SQL Server would, keeps stored procedures as their source
// (table __procs) and IDENTITY columns as triggers (table __ident).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	partial class Session
	{
		#region Statements

		void RunText(string text, Scope sc)
		{
			List<Token> t = TSql.Lex(text);
			foreach (Stmt s in TSql.Parse(t))
				Exec(s, sc);
		}

		void Exec(Stmt s, Scope sc)
		{
			if (s is BlockStmt)
			{
				foreach (Stmt x in ((BlockStmt)s).Body)
					Exec(x, sc);
				return;
			}
			IfStmt ifs = s as IfStmt;
			if (ifs != null)
			{
				int guard = 0;
				while (Truth(ifs.Cond, sc))
				{
					Exec(ifs.Then, sc);
					if (!ifs.Loop) return;
					// SQL Server sets no iteration limit; here a WHILE loop that runs a million
					// times fails with error 50000.
					if (++guard > 1000000) throw new SqlError(50000, "Loop does not end.");
				}
				if (!ifs.Loop && ifs.Else != null) Exec(ifs.Else, sc);
				return;
			}
			if (s is CreateProcStmt)
			{
				CreateProc(((CreateProcStmt)s).T);
				return;
			}
			Simple(((SimpleStmt)s).T, sc);
		}

		void Simple(List<Token> t, Scope sc)
		{
			string w = t[0].Kind == Tk.Word ? t[0].Text.ToUpperInvariant() : "";
			switch (w)
			{
				case "SELECT": Select(t, sc); break;
				case "INSERT": case "UPDATE": case "DELETE": Dml(t, sc, w); break;
				case "SET": Set(t, sc); break;
				case "DECLARE": Declare(t, sc); break;
				case "EXEC": case "EXECUTE": ExecStatement(t, 1, sc); break;
				case "CREATE": Create(t, sc); break;
				case "DROP": Drop(t, sc); break;
				case "ALTER": Alter(t, sc); break;
				case "USE": Use(t[1].Text); break;
				// PRINT sends nothing to the client here, unlike SQL Server, which returns its
				// text as an informational message.
				case "PRINT": break;
				case "RETURN":
					int st = t.Count > 1 ? Convert.ToInt32(Scalar(t.GetRange(1, t.Count - 1), sc)) : 0;
					throw new ReturnSignal(st);
				case "BEGIN":
					// Transactions do not nest: a second BEGIN does nothing and the first COMMIT
					// commits all, whereas SQL Server counts nested BEGIN TRAN and commits only at
					// the outermost COMMIT.
					if (!inTran) { Databases.Exec(db, "BEGIN"); inTran = true; }
					break;
				case "COMMIT":
				case "ROLLBACK":
					if (inTran) { Databases.Exec(db, w); inTran = false; }
					break;
				// SAVE TRANSACTION sets no savepoint, so a later ROLLBACK to its name undoes the
				// whole transaction, unlike SQL Server.
				case "SAVE": break;
				case "TRUNCATE":
					// Done as a DELETE, so unlike SQL Server's TRUNCATE TABLE the IDENTITY counter
					// kept in __ident is not reset to its seed.
					Run("DELETE FROM " + Translate(t.GetRange(2, t.Count - 2)), sc, null);
					break;
				default:
					if (t[0].IsName) ExecStatement(t, 0, sc);
					else throw new SqlError(102, "Incorrect syntax near '" + t[0].Text + "'.");
					break;
			}
		}

		string Translate(List<Token> t)
		{
			return TSql.Translate(t, ResolveDb);
		}

		// [db].dbo.x: the current database is "main", any other is attached under its name.
		string ResolveDb(string name)
		{
			if (string.Equals(name, dbName, StringComparison.OrdinalIgnoreCase)) return "main";
			string real = Databases.NameOf(name);
			if (real == null)
				throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
			foreach (string a in attached)
				if (string.Equals(a, real, StringComparison.OrdinalIgnoreCase)) return a;
			if (string.Equals(real, "master", StringComparison.OrdinalIgnoreCase)) Databases.RefreshSysDatabases();
			using (SqliteCommand cmd = db.CreateCommand())
			{
				cmd.CommandText = "ATTACH DATABASE @f AS \"" + real + "\"";
				cmd.Parameters.AddWithValue("@f", Databases.FileOf(real));
				cmd.ExecuteNonQuery();
			}
			attached.Add(real);
			return real;
		}

		void Detach()
		{
			if (inTran) return;
			foreach (string a in attached)
			{
				try { Databases.Exec(db, "DETACH DATABASE \"" + a + "\""); }
				catch (SqliteException) { }
			}
			attached.Clear();
		}

		void Done(Scope sc, int curCmd, long count)
		{
			lastRowCount = count;
			int status = 1 | (noCount ? 0 : 0x10);
			tw.Done(sc.InProc ? 0xFF : 0xFD, status, curCmd, count);
		}

		#endregion

		#region SQLite

		SqliteCommand Command(string sql, Scope sc)
		{
			SqliteCommand cmd = db.CreateCommand();
			cmd.CommandText = sql;
			List<string> bound = new List<string>();
			foreach (Token k in TSql.Lex(sql))
			{
				if (k.Kind != Tk.Var) continue;
				string name = k.Text.ToLowerInvariant();
				if (bound.Contains(name)) continue;
				bound.Add(name);
				object v;
				if (name == "@__identity") v = lastIdentity == 0 ? (object)DBNull.Value : lastIdentity;
				else if (name == "@__rowcount") v = lastRowCount;
				else if (name == "@__trancount") v = inTran ? 1L : 0L;
				else if (!sc.Vars.TryGetValue(name, out v))
					throw new SqlError(137, "Must declare the scalar variable \"" + k.Text + "\".");
				cmd.Parameters.AddWithValue(name, ToSqlite(v));
			}
			return cmd;
		}

		static object ToSqlite(object v)
		{
			if (v == null || v is DBNull) return DBNull.Value;
			if (v is bool) return (bool)v ? 1L : 0L;
			if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			if (v is decimal) return (double)(decimal)v;
			if (v is Guid) return v.ToString().ToUpperInvariant();
			if (v is int || v is short || v is byte) return Convert.ToInt64(v);
			return v;
		}

		// Runs a statement; result rows are returned (null when it has no result set).
		List<object[]> Run(string sql, Scope sc, List<Column> cols)
		{
			using (SqliteCommand cmd = Command(sql, sc))
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				if (r.FieldCount == 0 || cols == null)
				{
					lastRowCount = r.RecordsAffected;
					return null;
				}
				List<object[]> rows = new List<object[]>();
				string[] decl = new string[r.FieldCount];
				for (int i = 0; i < r.FieldCount; i++)
				{
					Column c = new Column();
					c.Name = r.GetName(i);
					if (c.Name.IndexOf('(') >= 0) c.Name = "";
					decl[i] = (r.GetDataTypeName(i) ?? "").ToLowerInvariant();
					cols.Add(c);
				}
				while (r.Read())
				{
					object[] row = new object[r.FieldCount];
					for (int i = 0; i < r.FieldCount; i++)
					{
						try { row[i] = r.GetValue(i); }
						catch (FormatException) { row[i] = r.GetString(i); }
					}
					rows.Add(row);
				}
				for (int i = 0; i < cols.Count; i++)
					cols[i].T = TypeFor(decl[i], rows, i);
				return rows;
			}
		}

		object Scalar(List<Token> expr, Scope sc)
		{
			List<Column> cols = new List<Column>();
			List<object[]> rows = Run("SELECT " + Translate(expr), sc, cols);
			return rows.Count == 0 ? DBNull.Value : rows[0][0];
		}

		bool Truth(List<Token> cond, Scope sc)
		{
			List<Column> cols = new List<Column>();
			List<object[]> rows = Run("SELECT CASE WHEN " + Translate(cond) + " THEN 1 ELSE 0 END", sc, cols);
			return Convert.ToInt64(rows[0][0]) == 1;
		}

		static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d+)?$");

		static TdsType TypeFor(string decl, List<object[]> rows, int i)
		{
			string d = decl;
			int paren = d.IndexOf('(');
			string args = paren >= 0 ? d.Substring(paren) : "";
			if (paren >= 0) d = d.Substring(0, paren);
			d = d.Trim();
			if (d.Length > 0)
			{
				if (d == "bigint") return TdsType.Int(8);
				if (d == "smallint") return TdsType.Int(2);
				if (d == "tinyint") return TdsType.Int(1);
				if (d.Contains("int")) return TdsType.Int(4);
				if (d == "bit") return TdsType.Make(0x68, 1);
				if (d.Contains("decimal") || d.Contains("numeric"))
				{
					TdsType t = TdsType.Make(0x6A, 17);
					string[] ps = args.Trim('(', ')').Split(',');
					if (ps.Length == 2) { t.Prec = byte.Parse(ps[0].Trim()); t.Scale = byte.Parse(ps[1].Trim()); }
					return t;
				}
				if (d.Contains("float") || d.Contains("real") || d.Contains("double")) return TdsType.Make(0x6D, 8);
				if (d.Contains("date") || d.Contains("time")) return TdsType.Make(0x6F, 8);
				if (d == "uniqueidentifier") return TdsType.Make(0x24, 16);
				if (d.Contains("binary") || d.Contains("image") || d.Contains("blob")) return TdsType.Make(0xA5, Long(rows, i, 8000) ? 0xFFFF : 8000);
				// Character columns are sent as 8000-byte nvarchar, or max when a value exceeds
				// 4000 characters, not with their declared type and length as SQL Server does;
				// varchar columns are sent as nvarchar too.
				if (d.Contains("char") || d.Contains("text") || d == "sysname") return TdsType.Make(0xE7, Long(rows, i, 4000) ? 0xFFFF : 8000);
			}
			bool any = false, allLong = true, allNum = true, allDate = true, fits = true;
			foreach (object[] row in rows)
			{
				object v = row[i];
				if (v == null || v is DBNull) continue;
				any = true;
				if (v is byte[]) return TdsType.Make(0xA5, Long(rows, i, 8000) ? 0xFFFF : 8000);
				bool isLong = v is long || v is int || v is short || v is byte || v is bool;
				if (isLong && (Convert.ToInt64(v) > int.MaxValue || Convert.ToInt64(v) < int.MinValue)) fits = false;
				if (!isLong) allLong = false;
				if (!isLong && !(v is double) && !(v is decimal)) allNum = false;
				if (!(v is string && DateText.IsMatch((string)v)) && !(v is DateTime)) allDate = false;
			}
			if (!any) return TdsType.Int(4);
			if (allLong) return TdsType.Int(fits ? 4 : 8);
			if (allNum) return TdsType.Make(0x6D, 8);
			if (allDate) return TdsType.Make(0x6F, 8);
			return TdsType.Make(0xE7, Long(rows, i, 4000) ? 0xFFFF : 8000);
		}

		static bool Long(List<object[]> rows, int i, int max)
		{
			foreach (object[] row in rows)
			{
				object v = row[i];
				if (v is string && ((string)v).Length > max) return true;
				if (v is byte[] && ((byte[])v).Length > max) return true;
			}
			return false;
		}

		#endregion

		#region SELECT and DML

		void Select(List<Token> t, Scope sc)
		{
			foreach (Token k in t)
				if (k.IsName && string.Equals(k.Text, "sysdatabases", StringComparison.OrdinalIgnoreCase))
				{
					Databases.RefreshSysDatabases();
					break;
				}
			// SELECT @v = expr, ... assigns instead of returning rows
			List<string> targets = new List<string>();
			List<Token> q = new List<Token>();
			q.Add(t[0]);
			int d = 0;
			bool itemStart = true;
			for (int i = 1; i < t.Count; i++)
			{
				Token k = t[i];
				if (d == 0 && (k.Is("FROM") || k.Is("WHERE") || k.Is("ORDER") || k.Is("GROUP") || k.Is("UNION")))
				{
					q.AddRange(t.GetRange(i, t.Count - i));
					break;
				}
				if (itemStart && k.Kind == Tk.Var && i + 1 < t.Count && t[i + 1].IsOp("=") && d == 0)
				{
					targets.Add(k.Text.ToLowerInvariant());
					i++;
					itemStart = false;
					continue;
				}
				itemStart = d == 0 && k.IsOp(",");
				if (k.IsOp("(")) d++;
				if (k.IsOp(")")) d--;
				q.Add(k);
			}
			List<Column> cols = new List<Column>();
			if (targets.Count > 0)
			{
				List<object[]> rs = Run(Translate(q), sc, cols);
				foreach (object[] row in rs)
					for (int i = 0; i < targets.Count; i++)
						SetVar(sc, targets[i], row[i]);
				lastRowCount = rs.Count;
				return;
			}
			List<object[]> rows = Run(Translate(t), sc, cols);
			List<int> hints = TSql.DecimalHints(t);
			for (int i = 0; i < cols.Count && i < hints.Count; i++)
				if (hints[i] >= 0 && cols[i].T.Type != 0x6A)
				{
					cols[i].T = TdsType.Make(0x6A, 17);
					cols[i].T.Scale = (byte)hints[i];
				}
			string table = browse ? BrowseTable(t, cols) : null;
			tw.ColMetaData(cols);
			if (table != null) tw.TabNameColInfo(cols, table);
			if (!fmtOnly)
				foreach (object[] row in rows)
					tw.Row(cols, row);
			Done(sc, 0xC1, fmtOnly ? 0 : rows.Count);
		}

		// Browse mode (SqlCommandBuilder): base table, key and identity of a one-table SELECT.
		string BrowseTable(List<Token> t, List<Column> cols)
		{
			int d = 0, from = -1;
			for (int i = 0; i < t.Count; i++)
			{
				if (t[i].IsOp("(")) d++;
				if (t[i].IsOp(")")) d--;
				if (d == 0 && t[i].Is("FROM")) { from = i; break; }
			}
			if (from < 0 || from + 1 >= t.Count || !t[from + 1].IsName) return null;
			for (int i = from + 2; i < t.Count; i++)
			{
				if (t[i].IsOp(",") || t[i].Is("JOIN")) return null;
				if (t[i].Is("WHERE") || t[i].Is("ORDER") || t[i].Is("GROUP")) break;
			}
			string table = t[from + 1].Text;
			string ident = IdentityOf(table);
			Dictionary<string, bool[]> info = new Dictionary<string, bool[]>(StringComparer.OrdinalIgnoreCase);
			using (SqliteCommand cmd = db.CreateCommand())
			{
				cmd.CommandText = "PRAGMA table_info(\"" + table + "\")";
				using (SqliteDataReader r = cmd.ExecuteReader())
					while (r.Read())
						info[r.GetString(1)] = new bool[] { Convert.ToInt64(r.GetValue(3)) != 0, Convert.ToInt64(r.GetValue(5)) != 0 };
			}
			foreach (Column c in cols)
			{
				bool[] ci;
				if (!info.TryGetValue(c.Name, out ci)) continue;
				c.Table = 1;
				c.BaseColumn = c.Name;
				c.Key = ci[1];
				c.Identity = ident != null && string.Equals(ident, c.Name, StringComparison.OrdinalIgnoreCase);
				c.Nullable = !ci[0] && !ci[1] && !c.Identity;
				c.Updatable = !c.Identity;
			}
			return table;
		}

		string IdentityOf(string table)
		{
			string col;
			if (identityCache.TryGetValue(table, out col)) return col;
			col = null;
			try
			{
				using (SqliteCommand cmd = db.CreateCommand())
				{
					cmd.CommandText = "SELECT col FROM main.__ident WHERE tbl = @t";
					cmd.Parameters.AddWithValue("@t", table);
					object o = cmd.ExecuteScalar();
					if (o != null && !(o is DBNull)) col = (string)o;
				}
			}
			catch (SqliteException) { }
			identityCache[table] = col;
			return col;
		}

		void Dml(List<Token> t, Scope sc, string w)
		{
			if (fmtOnly) return;
			Run(Translate(t), sc, null);
			long count = lastRowCount;
			if (w == "INSERT")
			{
				int n = t[1].Is("INTO") ? 2 : 1;
				string table = t[n].Text;
				if (n + 2 < t.Count && t[n + 1].IsOp(".")) table = t[t[n + 2].IsOp(".") ? n + 3 : n + 2].Text;
				string ident = t[n].Kind == Tk.Temp ? null : IdentityOf(table);
				if (ident != null && count > 0)
					using (SqliteCommand cmd = db.CreateCommand())
					{
						cmd.CommandText = "SELECT \"" + ident + "\" FROM \"" + table + "\" WHERE rowid = last_insert_rowid()";
						object o = cmd.ExecuteScalar();
						if (o != null && !(o is DBNull)) lastIdentity = Convert.ToInt64(o);
					}
			}
			Done(sc, w == "INSERT" ? 0xC3 : w == "DELETE" ? 0xC4 : 0xC5, count);
		}

		#endregion

		#region SET, DECLARE, variables

		void Set(List<Token> t, Scope sc)
		{
			if (t.Count > 2 && t[1].Kind == Tk.Var && t[2].IsOp("="))
			{
				SetVar(sc, t[1].Text.ToLowerInvariant(), Scalar(t.GetRange(3, t.Count - 3), sc));
				return;
			}
			if (t.Count < 3) return;
			string opt = t[1].Text.ToUpperInvariant();
			bool on = t[t.Count - 1].Is("ON");
			// Any other SET option is accepted and has no effect, whereas SQL Server applies
			// options such as ANSI_NULLS.
			if (opt == "NOCOUNT") noCount = on;
			else if (opt == "FMTONLY") fmtOnly = on;
			else if (opt == "NO_BROWSETABLE") browse = on;
		}

		void Declare(List<Token> t, Scope sc)
		{
			int i = 1;
			while (i < t.Count)
			{
				string name = t[i++].Text.ToLowerInvariant();
				if (i < t.Count && t[i].Is("AS")) i++;
				string type = t[i++].Text.ToLowerInvariant();
				if (i < t.Count && t[i].IsOp("(")) i = TSql.Match(t, i) + 1;
				sc.Types[name] = type;
				sc.Vars[name] = DBNull.Value;
				if (i < t.Count && t[i].IsOp("="))
				{
					int s = ++i, d = 0;
					while (i < t.Count && !(d == 0 && t[i].IsOp(",")))
					{
						if (t[i].IsOp("(")) d++;
						if (t[i].IsOp(")")) d--;
						i++;
					}
					SetVar(sc, name, Scalar(t.GetRange(s, i - s), sc));
				}
				if (i < t.Count && t[i].IsOp(",")) i++;
			}
		}

		static void SetVar(Scope sc, string name, object v)
		{
			string type;
			if (!sc.Vars.ContainsKey(name))
				throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
			if (v != null && !(v is DBNull) && sc.Types.TryGetValue(name, out type))
			{
				if (type.Contains("int") || type == "bit") v = Convert.ToInt64(v is string ? double.Parse((string)v, CultureInfo.InvariantCulture) : v);
				else if (type.Contains("char") || type.Contains("text")) v = TokenWriter.ToText(v);
				else if (type.Contains("date")) v = TokenWriter.ToDateTime(v).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
				else if (type == "float" || type == "real" || type == "decimal" || type == "numeric" || type == "money") v = Convert.ToDouble(v);
			}
			sc.Vars[name] = v == null ? DBNull.Value : v;
		}

		#endregion

		#region DDL and databases

		void Create(List<Token> t, Scope sc)
		{
			if (t[1].Is("DATABASE"))
			{
				Databases.Create(t[2].Text);
				return;
			}
			if (t[1].Is("TABLE") && t[2].Kind == Tk.Temp && sc.InProc)
			{
				// a procedure's own #table hides the caller's of the same name until it ends
				foreach (string n in TempTables())
					if (string.Equals(n, t[2].Text, StringComparison.OrdinalIgnoreCase))
					{
						string hidden = n + "~" + (sc.Shadowed.Count + 1) + "~" + sc.GetHashCode();
						Databases.Exec(db, "ALTER TABLE temp.\"" + n + "\" RENAME TO \"" + hidden + "\"");
						sc.Shadowed.Add(new string[] { n, hidden });
					}
			}
			if (t[1].Is("TABLE"))
			{
				string table, ident;
				long seed;
				string sql = TSql.CreateTable(t, ResolveDb, out table, out ident, out seed);
				Run(sql, sc, null);
				if (ident != null)
				{
					Databases.Exec(db, "CREATE TABLE IF NOT EXISTS __ident (tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT, last INTEGER)");
					using (SqliteCommand cmd = db.CreateCommand())
					{
						cmd.CommandText = "INSERT OR REPLACE INTO __ident (tbl, col, last) VALUES (@t, @c, @s)";
						cmd.Parameters.AddWithValue("@s", seed - 1);
						cmd.Parameters.AddWithValue("@t", table);
						cmd.Parameters.AddWithValue("@c", ident);
						cmd.ExecuteNonQuery();
					}
					string q = "\"" + table + "\"", c = "\"" + ident + "\"";
					Databases.Exec(db, "CREATE TRIGGER \"__ident_" + table + "\" AFTER INSERT ON " + q + " FOR EACH ROW BEGIN "
						+ "UPDATE __ident SET last = max(last, ifnull((SELECT max(" + c + ") FROM " + q + "), last)) + (NEW." + c + " IS NULL) WHERE tbl = '" + table.Replace("'", "''") + "'; "
						+ "UPDATE " + q + " SET " + c + " = (SELECT last FROM __ident WHERE tbl = '" + table.Replace("'", "''") + "') WHERE rowid = NEW.rowid AND NEW." + c + " IS NULL; END");
					identityCache.Remove(table);
				}
				lastRowCount = 0;
				return;
			}
			List<Token> x = new List<Token>();
			foreach (Token k in t)
				if (!k.Is("CLUSTERED") && !k.Is("NONCLUSTERED"))
					x.Add(k);
			if (x.Count > 1 && (x[1].Is("INDEX") || (x[1].Is("UNIQUE") && x[2].Is("INDEX"))))
			{
				// Everything after the column list, such as INCLUDE or WITH options, is cut along
				// with CLUSTERED and NONCLUSTERED, so those settings have no effect here.
				for (int i = 0; i < x.Count; i++)
					if (x[i].IsOp("(")) { x = x.GetRange(0, TSql.Match(x, i) + 1); break; }
			}
			Run(Translate(x), sc, null);
		}

		void CreateProc(List<Token> t)
		{
			string name = ProcName(t, 2);
			Databases.Exec(db, "CREATE TABLE IF NOT EXISTS __procs (name TEXT PRIMARY KEY COLLATE NOCASE, src TEXT)");
			using (SqliteCommand cmd = db.CreateCommand())
			{
				cmd.CommandText = "SELECT count(*) FROM __procs WHERE name = @n";
				cmd.Parameters.AddWithValue("@n", name);
				if (Convert.ToInt64(cmd.ExecuteScalar()) > 0)
					throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
			}
			StringBuilder sb = new StringBuilder();
			foreach (Token k in t)
				sb.Append(k.Kind == Tk.Str ? "N" + k.Render() : k.Kind == Tk.Var ? k.Text : k.Render()).Append(' ');
			using (SqliteCommand cmd = db.CreateCommand())
			{
				cmd.CommandText = "INSERT INTO __procs (name, src) VALUES (@n, @s)";
				cmd.Parameters.AddWithValue("@n", name);
				cmd.Parameters.AddWithValue("@s", sb.ToString());
				cmd.ExecuteNonQuery();
			}
		}

		static string ProcName(List<Token> t, int i)
		{
			string name = t[i].Text;
			while (i + 2 < t.Count && t[i + 1].IsOp(".") && t[i + 2].IsName) { i += 2; name = t[i].Text; }
			return name;
		}

		void Drop(List<Token> t, Scope sc)
		{
			if (t[1].Is("DATABASE"))
			{
				Databases.Drop(t[2].Text, dbName);
				return;
			}
			if (t[1].Is("PROC") || t[1].Is("PROCEDURE"))
			{
				using (SqliteCommand cmd = db.CreateCommand())
				{
					cmd.CommandText = "DELETE FROM __procs WHERE name = @n";
					cmd.Parameters.AddWithValue("@n", ProcName(t, 2));
					if (cmd.ExecuteNonQuery() == 0)
						throw new SqlError(3701, "Cannot drop the procedure '" + t[2].Text + "', because it does not exist or you do not have permission.");
				}
				return;
			}
			if (t[1].Is("INDEX") && t.Count > 4 && t[3].IsOp("."))
				t = new List<Token>(new Token[] { t[0], t[1], t[4] });
			if (t[1].Is("TABLE"))
			{
				identityCache.Remove(t[t.Count - 1].Text);
				if (t[2].Kind != Tk.Temp) Databases.Exec(db, "CREATE TABLE IF NOT EXISTS __ident (tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT, last INTEGER)");
			}
			Run(Translate(t), sc, null);
			if (t[1].Is("TABLE") && t[2].Kind != Tk.Temp)
				using (SqliteCommand cmd = db.CreateCommand())
				{
					cmd.CommandText = "DELETE FROM __ident WHERE tbl = @t";
					cmd.Parameters.AddWithValue("@t", t[t.Count - 1].Text);
					cmd.ExecuteNonQuery();
				}
		}

		void Alter(List<Token> t, Scope sc)
		{
			if (t[1].Is("DATABASE"))
			{
				if (Databases.FileOf(t[2].Text) == null)
					throw new SqlError(5011, "User does not have permission to alter database '" + t[2].Text + "', the database does not exist, or the database is not in a state that allows access checks.");
				return;
			}
			// SQLite keeps no column sizes: ALTER COLUMN has nothing to change
			if (t.Count > 4 && t[1].Is("TABLE") && t[3].Is("ALTER")) return;
			if (t.Count > 4 && t[1].Is("TABLE") && t[3].Is("ADD") && !t[4].Is("COLUMN"))
				t.Insert(4, new Token(Tk.Word, "COLUMN"));
			Run(Translate(t), sc, null);
		}

		void Use(string name)
		{
			string real = Databases.NameOf(name);
			if (real == null)
				throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
			if (inTran)
				throw new SqlError(226, "USE statement not allowed within multi-statement transaction.");
			SqliteConnection c = Databases.Open(real);
			db.Close();
			db = c;
			attached.Clear();
			identityCache.Clear();
			tw.EnvChange(1, real, dbName);
			dbName = real;
		}

		List<string> TempTables()
		{
			List<string> list = new List<string>();
			using (SqliteCommand cmd = db.CreateCommand())
			{
				cmd.CommandText = "SELECT name FROM sqlite_temp_master WHERE type = 'table'";
				using (SqliteDataReader r = cmd.ExecuteReader())
					while (r.Read()) list.Add(r.GetString(0));
			}
			return list;
		}

		// #tables made inside a procedure or sp_executesql go when it ends
		void DropNewTemps(List<string> before, Scope sc)
		{
			List<string> hidden = new List<string>();
			foreach (string[] sh in sc.Shadowed) hidden.Add(sh[1]);
			foreach (string n in TempTables())
				if (!before.Contains(n) && !hidden.Contains(n))
					Databases.Exec(db, "DROP TABLE temp.\"" + n + "\"");
			for (int i = sc.Shadowed.Count - 1; i >= 0; i--)
				Databases.Exec(db, "ALTER TABLE temp.\"" + sc.Shadowed[i][1] + "\" RENAME TO \"" + sc.Shadowed[i][0] + "\"");
			sc.Shadowed.Clear();
		}

		#endregion

		#region Procedures

		void ExecStatement(List<Token> t, int start, Scope sc)
		{
			// EXEC ('text'): dynamic SQL, run as its own batch in the caller's session
			if (t[start].IsOp("("))
			{
				string text = Convert.ToString(Scalar(t.GetRange(start + 1, TSql.Match(t, start) - start - 1), sc));
				Scope inner = new Scope();
				inner.InProc = true;
				List<string> temps = TempTables();
				try { RunText(text, inner); }
				finally { DropNewTemps(temps, inner); }
				return;
			}
			string name = ProcName(t, start);
			int i = start + 1;
			while (i + 1 < t.Count && t[i].IsOp(".")) i += 2;
			List<ProcArg> args = new List<ProcArg>();
			while (i < t.Count)
			{
				ProcArg a = new ProcArg();
				if (t[i].Kind == Tk.Var && i + 1 < t.Count && t[i + 1].IsOp("="))
				{
					a.Name = t[i].Text;
					i += 2;
				}
				int s = i, d = 0;
				while (i < t.Count && !(d == 0 && t[i].IsOp(",")))
				{
					if (t[i].IsOp("(")) d++;
					if (t[i].IsOp(")")) d--;
					i++;
				}
				List<Token> v = t.GetRange(s, i - s);
				if (v.Count > 1 && (v[v.Count - 1].Is("OUTPUT") || v[v.Count - 1].Is("OUT")))
				{
					a.Output = true;
					v.RemoveAt(v.Count - 1);
				}
				if (v.Count == 1 && v[0].Kind == Tk.Var && !v[0].Text.StartsWith("@@"))
				{
					a.CallerVar = v[0].Text.ToLowerInvariant();
					if (!sc.Vars.TryGetValue(a.CallerVar, out a.Value))
						throw new SqlError(137, "Must declare the scalar variable \"" + v[0].Text + "\".");
				}
				else if (v.Count == 1 && v[0].Kind == Tk.Word && !v[0].Is("NULL"))
					a.Value = v[0].Text;
				else if (v.Count > 0)
					a.Value = Scalar(v, sc);
				args.Add(a);
				i++;
			}
			CallProc(name, args, false);
			foreach (ProcArg a in args)
				if (a.Output && a.CallerVar != null)
					SetVar(sc, a.CallerVar, a.Value);
		}

		int CallProc(string name, List<ProcArg> args, bool rpc)
		{
			string lname = name.ToLowerInvariant();
			if (lname == "sp_databases")
			{
				List<Column> cols = new List<Column>();
				string[] names = { "DATABASE_NAME", "DATABASE_SIZE", "REMARKS" };
				TdsType[] types = { TdsType.Make(0xE7, 256), TdsType.Int(4), TdsType.Make(0xE7, 508) };
				for (int i = 0; i < 3; i++) { Column c = new Column(); c.Name = names[i]; c.T = types[i]; cols.Add(c); }
				tw.ColMetaData(cols);
				List<string> dbs = Databases.Names();
				foreach (string n in dbs)
					tw.Row(cols, new object[] { n, (long)(new System.IO.FileInfo(Databases.FileOf(n)).Length / 1024), DBNull.Value });
				tw.Done(0xFF, 0x11, 0xC1, dbs.Count);
				return 0;
			}
			if (lname == "sp_renamedb")
			{
				Databases.Rename(Convert.ToString(args[0].Value), Convert.ToString(args[1].Value));
				tw.Message(false, 15621, 0, "The database name '" + Convert.ToString(args[1].Value) + "' has been set.", null);
				return 0;
			}
			string src = null;
			try
			{
				using (SqliteCommand cmd = db.CreateCommand())
				{
					cmd.CommandText = "SELECT src FROM __procs WHERE name = @n";
					cmd.Parameters.AddWithValue("@n", name);
					src = cmd.ExecuteScalar() as string;
				}
			}
			catch (SqliteException) { }
			if (src == null)
				throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
			List<Token> t = TSql.Lex(src);
			int p = 2;
			while (p + 1 < t.Count && t[p + 1].IsOp(".")) p += 2;
			p++;
			if (p < t.Count && t[p].IsOp("(")) p++;
			Scope sc = new Scope();
			sc.InProc = true;
			List<string> outNames = new List<string>();
			int ordinal = 0;
			while (p < t.Count && !t[p].Is("AS"))
			{
				if (t[p].Kind != Tk.Var) { p++; continue; }
				string pname = t[p++].Text.ToLowerInvariant();
				if (t[p].Is("AS")) p++;
				string type = t[p++].Text.ToLowerInvariant();
				if (p < t.Count && t[p].IsOp("(")) p = TSql.Match(t, p) + 1;
				object def = null;
				bool hasDef = false, output = false;
				while (p < t.Count && !t[p].IsOp(",") && !t[p].Is("AS") && !(t[p].IsOp(")") && p + 1 < t.Count && t[p + 1].Is("AS")))
				{
					if (t[p].IsOp("="))
					{
						hasDef = true;
						Token dv = t[p + 1];
						if (dv.IsOp("-")) { def = -Convert.ToDouble(t[p + 2].Text, CultureInfo.InvariantCulture); p++; }
						else def = dv.Is("NULL") ? (object)DBNull.Value : dv.Kind == Tk.Num ? (object)double.Parse(dv.Text, CultureInfo.InvariantCulture) : dv.Text;
						p += 2;
						continue;
					}
					if (t[p].Is("OUTPUT") || t[p].Is("OUT")) output = true;
					p++;
				}
				if (p < t.Count && (t[p].IsOp(",") || t[p].IsOp(")"))) p++;
				sc.Types[pname] = type;
				sc.Vars[pname] = DBNull.Value;
				ProcArg given = null;
				foreach (ProcArg a in args)
					if (a.Name != null && string.Equals(a.Name, pname, StringComparison.OrdinalIgnoreCase)) given = a;
				if (given == null && ordinal < args.Count && args[ordinal].Name == null) given = args[ordinal];
				ordinal++;
				if (given != null) SetVar(sc, pname, given.Value);
				else if (hasDef) SetVar(sc, pname, def);
				else
					throw new SqlError(201, "Procedure or function '" + name + "' expects parameter '" + pname + "', which was not supplied.");
				if (output) outNames.Add(pname);
			}
			List<Stmt> body = TSql.Parse(t.GetRange(p + 1, t.Count - p - 1));
			bool savedNoCount = noCount;
			List<string> temps = TempTables();
			int status = 0;
			try
			{
				foreach (Stmt s in body)
					Exec(s, sc);
			}
			catch (ReturnSignal r)
			{
				status = r.Status;
			}
			finally
			{
				noCount = savedNoCount;
				DropNewTemps(temps, sc);
			}
			foreach (ProcArg a in args)
			{
				string key = a.Name == null ? null : a.Name.ToLowerInvariant();
				if (a.Output && key != null && outNames.Contains(key))
					a.Value = sc.Vars[key];
			}
			if (!rpc)
				for (int i = 0; i < args.Count; i++)
					if (args[i].Output && args[i].Name == null && i < outNames.Count)
						args[i].Value = sc.Vars[outNames[i]];
			return status;
		}

		#endregion

		#region Errors

		static readonly Regex NoTable = new Regex("no such table: (?:\\w+\\.)?(.+)");
		static readonly Regex NoColumn = new Regex("no such column: (.+)");

		static SqlError ToSqlError(Exception e)
		{
			if (e is SqlError) return (SqlError)e;
			string m = e.Message.Replace("\r", " ").Replace("\n", " ");
			Match x = NoTable.Match(m);
			if (x.Success) return new SqlError(208, "Invalid object name '" + x.Groups[1].Value.Trim() + "'.");
			x = NoColumn.Match(m);
			if (x.Success) return new SqlError(207, "Invalid column name '" + x.Groups[1].Value.Trim() + "'.");
			if (m.Contains("UNIQUE constraint failed")) return new SqlError(2627, 14, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key. (" + m + ")");
			if (m.Contains("NOT NULL constraint failed")) return new SqlError(515, "Cannot insert the value NULL into a column that does not allow nulls. (" + m + ")");
			if (m.Contains("already exists")) return new SqlError(2714, "There is already an object with that name in the database. (" + m + ")");
			if (m.Contains("syntax error") || m.Contains("unrecognized token")) return new SqlError(102, "Incorrect syntax. (" + m + ")");
			// SQLite waits up to the 30-second busy_timeout set by Databases.Open before this
			// error; SQL Server's default LOCK_TIMEOUT of -1 waits without limit.
			if (m.Contains("locked") || m.Contains("busy")) return new SqlError(1222, "Lock request time out period exceeded.");
			// SQLite failures not matched above all become error 50000 with SQLite's text, not the
			// number SQL Server would raise.
			return new SqlError(50000, m);
		}

		#endregion
	}
}
