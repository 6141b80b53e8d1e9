// Stands in for the T-SQL language of Microsoft SQL Server 2000: splits a batch into statements
// (with BEGIN/END, IF/ELSE, WHILE) and rewrites the T-SQL that Sitekeeper and its scripts use into
// SQLite SQL: [names], #temp tables, [db].dbo.names, ISNULL, CONVERT, GETDATE, + on strings, TOP n,
// "alias = expr", INSERT without INTO, numbers glued to keywords ("1and").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
	enum Tk { Word, Ident, Str, Num, Var, Temp, Op, Raw }

	class Token
	{
		public Tk Kind;
		public string Text;

		public Token(Tk kind, string text)
		{
			Kind = kind;
			Text = text;
		}

		public bool Is(string word)
		{
			return Kind == Tk.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		}

		public bool IsOp(string op)
		{
			return Kind == Tk.Op && Text == op;
		}

		public bool IsName
		{
			get { return Kind == Tk.Word || Kind == Tk.Ident; }
		}

		public string Render()
		{
			switch (Kind)
			{
				case Tk.Ident: return "\"" + Text.Replace("\"", "\"\"") + "\"";
				case Tk.Temp: return "\"" + Text + "\"";
				case Tk.Str: return "'" + Text.Replace("'", "''") + "'";
				// Variables are lower-cased when rendered, so @Id and @id name the same variable.
				// This matches SQL Server's case-insensitive default.
				case Tk.Var: return Text.ToLowerInvariant();
				default: return Text;
			}
		}
	}

	abstract class Stmt
	{
	}

	class SimpleStmt : Stmt
	{
		public List<Token> T;
	}

	class BlockStmt : Stmt
	{
		public List<Stmt> Body = new List<Stmt>();
	}

	class IfStmt : Stmt
	{
		public List<Token> Cond;
		public Stmt Then;
		public Stmt Else;
		public bool Loop;
	}

	class CreateProcStmt : Stmt
	{
		public List<Token> T;
	}

	static class TSql
	{
		#region Lexer

		public static List<Token> Lex(string s)
		{
			List<Token> list = new List<Token>();
			int i = 0, n = s.Length;
			while (i < n)
			{
				char c = s[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (c == '-' && i + 1 < n && s[i + 1] == '-')
				{
					while (i < n && s[i] != '\n') i++;
					continue;
				}
				if (c == '/' && i + 1 < n && s[i + 1] == '*')
				{
					int e = s.IndexOf("*/", i + 2);
					i = e < 0 ? n : e + 2;
					continue;
				}
				if (c == '[' || c == '"')
				{
					char close = c == '[' ? ']' : '"';
					StringBuilder sb = new StringBuilder();
					i++;
					while (i < n)
					{
						if (s[i] == close)
						{
							if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
							break;
						}
						sb.Append(s[i++]);
					}
					i++;
					string name = sb.ToString();
					list.Add(name.StartsWith("#") ? new Token(Tk.Temp, name) : new Token(Tk.Ident, name));
					continue;
				}
				if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
				{
					if (c != '\'') i++;
					StringBuilder sb = new StringBuilder();
					i++;
					while (i < n)
					{
						if (s[i] == '\'')
						{
							if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
							break;
						}
						sb.Append(s[i++]);
					}
					i++;
					list.Add(new Token(Tk.Str, sb.ToString()));
					continue;
				}
				if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
				{
					int st = i;
					if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
					{
						i += 2;
						while (i < n && Uri.IsHexDigit(s[i])) i++;
					}
					else
					{
						while (i < n && char.IsDigit(s[i])) i++;
						if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
						if (i + 1 < n && (s[i] == 'e' || s[i] == 'E') && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < n && char.IsDigit(s[i + 2]))))
						{
							i += 2;
							while (i < n && char.IsDigit(s[i])) i++;
						}
					}
					list.Add(new Token(Tk.Num, s.Substring(st, i - st)));
					continue;
				}
				if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
				{
					int st = i;
					while (i < n && (s[i] == c && (c == '@' || c == '#'))) i++;
					while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$' || s[i] == '#' || s[i] == '@')) i++;
					string w = s.Substring(st, i - st);
					list.Add(new Token(c == '@' ? Tk.Var : c == '#' ? Tk.Temp : Tk.Word, w));
					continue;
				}
				if (i + 1 < n)
				{
					string two = s.Substring(i, 2);
					if (two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "||" || two == "!<" || two == "!>")
					{
						list.Add(new Token(Tk.Op, two == "!<" ? ">=" : two == "!>" ? "<=" : two));
						i += 2;
						continue;
					}
				}
				list.Add(new Token(Tk.Op, c.ToString()));
				i++;
			}
			return list;
		}

		public static string Render(List<Token> t)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < t.Count; i++)
			{
				if (i > 0) sb.Append(' ');
				sb.Append(t[i].Render());
			}
			return sb.ToString();
		}

		#endregion

		#region Statement parser

		static readonly string[] StartWords = { "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "EXEC", "EXECUTE", "CREATE", "DROP", "ALTER", "IF", "WHILE", "BEGIN", "RETURN", "USE", "PRINT", "TRUNCATE", "COMMIT", "ROLLBACK", "SAVE" };

		static bool IsStart(Token t)
		{
			if (t.Kind != Tk.Word) return false;
			foreach (string w in StartWords)
				if (t.Is(w)) return true;
			return false;
		}

		public static List<Stmt> Parse(List<Token> t)
		{
			int p = 0;
			List<Stmt> list = new List<Stmt>();
			while (p < t.Count)
			{
				if (t[p].IsOp(";")) { p++; continue; }
				list.Add(ParseStmt(t, ref p));
			}
			return list;
		}

		static Stmt ParseStmt(List<Token> t, ref int p)
		{
			Token tok = t[p];
			if (tok.Is("BEGIN") && !(p + 1 < t.Count && (t[p + 1].Is("TRAN") || t[p + 1].Is("TRANSACTION") || t[p + 1].Is("DISTRIBUTED"))))
			{
				p++;
				BlockStmt b = new BlockStmt();
				while (p < t.Count && !t[p].Is("END"))
				{
					if (t[p].IsOp(";")) { p++; continue; }
					b.Body.Add(ParseStmt(t, ref p));
				}
				p++;
				return b;
			}
			if (tok.Is("IF") || tok.Is("WHILE"))
			{
				IfStmt s = new IfStmt();
				s.Loop = tok.Is("WHILE");
				p++;
				s.Cond = new List<Token>();
				int depth = 0;
				while (p < t.Count && !(depth == 0 && IsStart(t[p])))
				{
					if (t[p].IsOp("(")) depth++;
					if (t[p].IsOp(")")) depth--;
					s.Cond.Add(t[p++]);
				}
				s.Then = ParseStmt(t, ref p);
				while (p < t.Count && t[p].IsOp(";")) p++;
				if (!s.Loop && p < t.Count && t[p].Is("ELSE"))
				{
					p++;
					s.Else = ParseStmt(t, ref p);
				}
				return s;
			}
			if (tok.Is("CREATE") && p + 1 < t.Count && (t[p + 1].Is("PROC") || t[p + 1].Is("PROCEDURE")))
			{
				CreateProcStmt cp = new CreateProcStmt();
				cp.T = t.GetRange(p, t.Count - p);
				p = t.Count;
				return cp;
			}
			SimpleStmt ss = new SimpleStmt();
			ss.T = new List<Token>();
			int d = 0, caseDepth = 0;
			bool seenSet = false, seenSelect = false, seenValues = false;
			while (p < t.Count)
			{
				Token c = t[p];
				if (d == 0 && caseDepth == 0 && ss.T.Count > 0)
				{
					if (c.IsOp(";")) { p++; break; }
					if (c.Is("ELSE") || c.Is("END")) break;
					if (IsStart(c) && !Continues(ss.T, c, seenSet, seenSelect, seenValues)) break;
				}
				if (c.IsOp("(")) d++;
				else if (c.IsOp(")")) d--;
				else if (c.Is("CASE")) caseDepth++;
				else if (c.Is("END") && caseDepth > 0) caseDepth--;
				if (d == 0)
				{
					if (c.Is("SET")) seenSet = true;
					if (c.Is("SELECT")) seenSelect = true;
					if (c.Is("VALUES")) seenValues = true;
				}
				ss.T.Add(c);
				p++;
			}
			return ss;
		}

		static bool Continues(List<Token> cur, Token c, bool seenSet, bool seenSelect, bool seenValues)
		{
			Token first = cur[0];
			Token prev = cur[cur.Count - 1];
			if (c.Is("SELECT"))
				return prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT")
					|| (first.Is("INSERT") && !seenSelect && !seenValues);
			if (c.Is("SET"))
				return (first.Is("UPDATE") && !seenSet) || first.Is("ALTER");
			if (c.Is("UPDATE") || c.Is("DELETE"))
				return prev.Is("ON");
			if (c.Is("ALTER") || c.Is("DROP"))
				return first.Is("ALTER") && cur.Count == 3 && cur[1].Is("TABLE");
			return false;
		}

		#endregion

		#region Helpers

		public static int Match(List<Token> t, int open)
		{
			int d = 0;
			for (int i = open; i < t.Count; i++)
			{
				if (t[i].IsOp("(")) d++;
				else if (t[i].IsOp(")")) { d--; if (d == 0) return i; }
			}
			return t.Count - 1;
		}

		static int MatchBack(List<Token> t, int close)
		{
			int d = 0;
			for (int i = close; i >= 0; i--)
			{
				if (t[i].IsOp(")")) d++;
				else if (t[i].IsOp("(")) { d--; if (d == 0) return i; }
			}
			return 0;
		}

		public static string NowSql = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

		static bool IsValueEnd(Token t)
		{
			return t.Kind == Tk.Ident || t.Kind == Tk.Str || t.Kind == Tk.Num || t.Kind == Tk.Var || t.Kind == Tk.Temp
				|| t.IsOp(")") || (t.Kind == Tk.Word && !IsKeyword(t));
		}

		static readonly string[] Keywords = { "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "ON", "WHEN", "THEN", "ELSE", "CASE", "AS", "BY", "IN", "IS", "SET", "VALUES", "RETURN", "LIKE", "BETWEEN", "UNION", "ALL", "DISTINCT", "HAVING", "END" };

		static bool IsKeyword(Token t)
		{
			foreach (string k in Keywords)
				if (t.Is(k)) return true;
			return false;
		}

		#endregion

		#region Translation

		// Rewrites one statement's tokens into SQLite SQL. resolveDb maps a database name to the
		// schema name it is attached under.
		public static string Translate(List<Token> src, Func<string, string> resolveDb)
		{
			List<Token> t = new List<Token>(src);
			// three- and two-part names
			for (int i = 0; i < t.Count; i++)
			{
				if (!t[i].IsName || (i > 0 && t[i - 1].IsOp("."))) continue;
				if (i + 3 < t.Count && t[i + 1].IsOp(".") && (t[i + 2].IsName || t[i + 2].IsOp(".")))
				{
					if (t[i + 2].IsOp(".") && (t[i + 3].IsName || t[i + 3].Kind == Tk.Temp))
					{
						string schema = resolveDb(t[i].Text);
						t.RemoveRange(i + 1, 1);
						t[i] = new Token(Tk.Ident, schema);
						continue;
					}
					if (i + 4 < t.Count && t[i + 3].IsOp(".") && t[i + 4].IsName)
					{
						string schema = resolveDb(t[i].Text);
						t.RemoveRange(i + 1, 2);
						t[i] = new Token(Tk.Ident, schema);
						continue;
					}
				}
				if (string.Equals(t[i].Text, "dbo", StringComparison.OrdinalIgnoreCase) && i + 2 < t.Count && t[i + 1].IsOp(".") && (t[i + 2].IsName || t[i + 2].Kind == Tk.Temp))
				{
					t.RemoveRange(i, 2);
					i--;
				}
			}
			// CREATE TABLE #x / INSERT t / DELETE t
			if (t.Count > 2 && t[0].Is("CREATE") && t[1].Is("TABLE") && t[2].Kind == Tk.Temp)
				t.Insert(1, new Token(Tk.Word, "TEMP"));
			if (t.Count > 1 && t[0].Is("INSERT") && !t[1].Is("INTO"))
				t.Insert(1, new Token(Tk.Word, "INTO"));
			if (t.Count > 1 && t[0].Is("DELETE") && !t[1].Is("FROM"))
				t.Insert(1, new Token(Tk.Word, "FROM"));
			// functions and globals, innermost first
			for (int i = t.Count - 1; i >= 0; i--)
			{
				Token k = t[i];
				bool call = i + 1 < t.Count && t[i + 1].IsOp("(");
				if (k.Kind == Tk.Var)
				{
					string v = k.Text.ToLowerInvariant();
					if (v == "@@identity") t[i] = new Token(Tk.Var, "@__identity");
					else if (v == "@@rowcount") t[i] = new Token(Tk.Var, "@__rowcount");
					else if (v == "@@error") t[i] = new Token(Tk.Num, "0");
					else if (v == "@@trancount") t[i] = new Token(Tk.Var, "@__trancount");
					continue;
				}
				if (k.Kind != Tk.Word) continue;
				// CURRENT_TIMESTAMP and GETDATE() give the local time as text with millisecond
				// digits, where SQL Server gives a datetime value.
				if (k.Is("current_timestamp") && !call) { t[i] = new Token(Tk.Raw, NowSql); continue; }
				if (!call) continue;
				if (k.Is("isnull")) t[i] = new Token(Tk.Word, "ifnull");
				else if (k.Is("len")) t[i] = new Token(Tk.Word, "length");
				else if (k.Is("substring")) t[i] = new Token(Tk.Word, "substr");
				else if (k.Is("getdate") || k.Is("scope_identity") || k.Is("newid"))
				{
					int close = Match(t, i + 1);
					t.RemoveRange(i, close - i + 1);
					// NEWID() gives 32 upper-case hex digits with no hyphens, unlike the
					// hyphenated form SQL Server shows. SCOPE_IDENTITY() maps to the same value as
					// @@IDENTITY, so it is not limited to the current scope.
					t.Insert(i, k.Is("getdate") ? new Token(Tk.Raw, NowSql) : k.Is("newid") ? new Token(Tk.Raw, "upper(hex(randomblob(16)))") : new Token(Tk.Var, "@__identity"));
				}
				else if (k.Is("convert"))
					ConvertCall(t, i);
			}
			StringConcat(t);
			SelectRewrites(t);
			return Render(t);
		}

		static void ConvertCall(List<Token> t, int i)
		{
			int open = i + 1, close = Match(t, open);
			List<List<Token>> args = new List<List<Token>>();
			List<Token> cur = new List<Token>();
			int d = 0;
			for (int j = open + 1; j < close; j++)
			{
				if (t[j].IsOp("(")) d++;
				if (t[j].IsOp(")")) d--;
				if (d == 0 && t[j].IsOp(",")) { args.Add(cur); cur = new List<Token>(); continue; }
				cur.Add(t[j]);
			}
			args.Add(cur);
			if (args.Count < 2) return;
			string type = args[0][0].Text.ToLowerInvariant();
			List<Token> expr = args[1];
			List<Token> rep = new List<Token>();
			if (type.Contains("char") || type.Contains("text") || type == "sysname")
			{
				rep.Add(new Token(Tk.Word, "CAST")); rep.Add(new Token(Tk.Op, "("));
				rep.AddRange(expr);
				rep.Add(new Token(Tk.Word, "AS")); rep.Add(new Token(Tk.Word, "TEXT")); rep.Add(new Token(Tk.Op, ")"));
			}
			else if (type.Contains("int") || type == "bit")
			{
				rep.Add(new Token(Tk.Word, "CAST")); rep.Add(new Token(Tk.Op, "("));
				rep.AddRange(expr);
				rep.Add(new Token(Tk.Word, "AS")); rep.Add(new Token(Tk.Word, "INTEGER")); rep.Add(new Token(Tk.Op, ")"));
			}
			else if (type == "decimal" || type == "numeric" || type == "money" || type == "float" || type == "real")
			{
				// A CONVERT to decimal or numeric with no scale is rounded to 4 places here, where
				// SQL Server's default scale is 0. The result is stored as REAL and not as an
				// exact decimal.
				string scale = "4";
				if (args[0].Count >= 6 && args[0][3].IsOp(",")) scale = args[0][4].Text;
				if (type == "float" || type == "real") scale = null;
				if (scale != null) { rep.Add(new Token(Tk.Word, "round")); rep.Add(new Token(Tk.Op, "(")); }
				rep.Add(new Token(Tk.Word, "CAST")); rep.Add(new Token(Tk.Op, "("));
				rep.AddRange(expr);
				rep.Add(new Token(Tk.Word, "AS")); rep.Add(new Token(Tk.Word, "REAL")); rep.Add(new Token(Tk.Op, ")"));
				if (scale != null) { rep.Add(new Token(Tk.Op, ",")); rep.Add(new Token(Tk.Num, scale)); rep.Add(new Token(Tk.Op, ")")); }
			}
			else if (type.Contains("date"))
			{
				if (expr.Count == 1 && expr[0].Kind == Tk.Str)
				{
					DateTime dt;
					string[] formats = { "M/d/yyyy H:mm:ss", "M/d/yyyy", "M/d/yyyy h:mm:ss tt", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyyMMdd" };
					// Only the listed date formats are recognised, and a third style argument to
					// CONVERT is never read. Strings in any other format pass through unchanged.
					if (DateTime.TryParseExact(expr[0].Text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
						rep.Add(new Token(Tk.Str, dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)));
					else
						rep.AddRange(expr);
				}
				else
					rep.AddRange(expr);
			}
			else
				rep.AddRange(expr);
			t.RemoveRange(i, close - i + 1);
			t.InsertRange(i, rep);
		}

		// T-SQL's + on strings is SQLite's ||; a + chain is a string chain when one of its
		// operands is a string literal or a conversion to a character type.
		static void StringConcat(List<Token> t)
		{
			// A + becomes || only when a string literal or a character conversion appears in its
			// chain. Adding two text columns or variables with nothing else in the chain stays
			// numeric + in SQLite, unlike SQL Server.
			int n = t.Count;
			bool[] stringy = new bool[n];
			int[] rightEnd = new int[n];
			bool any = false;
			for (int i = 1; i < n - 1; i++)
			{
				if (!t[i].IsOp("+") || !IsValueEnd(t[i - 1])) continue;
				int ls = OperandStart(t, i - 1);
				int re = OperandEnd(t, i + 1);
				rightEnd[i] = re;
				stringy[i] = IsStringy(t, ls, i - 1) || IsStringy(t, i + 1, re);
				any = true;
			}
			if (!any) return;
			bool changed = true;
			while (changed)
			{
				changed = false;
				for (int i = 0; i < n; i++)
				{
					if (!t[i].IsOp("+") || rightEnd[i] == 0) continue;
					int nx = rightEnd[i] + 1;
					if (nx < n && t[nx].IsOp("+") && rightEnd[nx] != 0 && stringy[i] != stringy[nx])
					{
						stringy[i] = stringy[nx] = true;
						changed = true;
					}
				}
			}
			for (int i = 0; i < n; i++)
				if (stringy[i]) t[i] = new Token(Tk.Op, "||");
		}

		static int OperandStart(List<Token> t, int j)
		{
			if (t[j].IsOp(")"))
			{
				j = MatchBack(t, j);
				if (j > 0 && t[j - 1].Kind == Tk.Word && !IsKeyword(t[j - 1])) j--;
				return j;
			}
			while (j >= 2 && t[j - 1].IsOp(".") && t[j - 2].IsName) j -= 2;
			return j;
		}

		static int OperandEnd(List<Token> t, int j)
		{
			if (j >= t.Count) return t.Count - 1;
			if (t[j].IsOp("(")) return Match(t, j);
			if (t[j].Is("CASE"))
			{
				int d = 0;
				for (int k = j; k < t.Count; k++)
				{
					if (t[k].Is("CASE")) d++;
					if (t[k].Is("END")) { d--; if (d == 0) return k; }
				}
			}
			if (t[j].Kind == Tk.Word && j + 1 < t.Count && t[j + 1].IsOp("(")) return Match(t, j + 1);
			while (j + 2 < t.Count && t[j + 1].IsOp(".") && t[j + 2].IsName) j += 2;
			return j;
		}

		static bool IsStringy(List<Token> t, int a, int b)
		{
			for (int i = a; i <= b && i < t.Count; i++)
			{
				if (t[i].Kind == Tk.Str) return true;
				if (t[i].Is("TEXT") && i > 0 && t[i - 1].Is("AS")) return true;
				if (t[i].Is("varchar") || t[i].Is("nvarchar") || t[i].Is("char") || t[i].Is("nchar")) return true;
			}
			return false;
		}

		// TOP n -> LIMIT n, and "alias = expr" in select lists -> "expr AS alias".
		static void SelectRewrites(List<Token> t)
		{
			for (int i = t.Count - 1; i >= 0; i--)
			{
				if (!t[i].Is("SELECT")) continue;
				int end = SelectEnd(t, i);
				int p = i + 1;
				if (p < t.Count && (t[p].Is("DISTINCT") || t[p].Is("ALL"))) p++;
				if (p + 1 < t.Count && t[p].Is("TOP"))
				{
					string num = t[p + 1].Text;
					int rm = 2;
					if (t[p + 1].IsOp("(")) { num = t[p + 2].Text; rm = 4; }
					t.RemoveRange(p, rm);
					end -= rm;
					// LIMIT goes just before the end of the SELECT found by SelectEnd. TOP n
					// PERCENT and TOP WITH TIES are not recognised as such.
					t.Insert(end, new Token(Tk.Word, "LIMIT"));
					t.Insert(end + 1, new Token(Tk.Num, num));
				}
				// select-list items
				int itemStart = p, d = 0, caseD = 0;
				for (int j = p; j <= end && j < t.Count; j++)
				{
					Token c = t[j];
					bool stop = j == end || (d == 0 && caseD == 0 && (c.IsOp(",") || c.Is("FROM") || c.Is("INTO") || c.Is("WHERE") || c.Is("UNION") || c.Is("ORDER") || c.Is("GROUP")));
					if (stop)
					{
						if (j - itemStart >= 3 && (t[itemStart].IsName || t[itemStart].Kind == Tk.Str) && t[itemStart + 1].IsOp("=") && !t[itemStart].Is("CASE"))
						{
							Token alias = t[itemStart];
							t.RemoveRange(itemStart, 2);
							j -= 2; end -= 2;
							t.Insert(j, new Token(Tk.Word, "AS"));
							t.Insert(j + 1, alias.Kind == Tk.Str ? new Token(Tk.Ident, alias.Text) : alias);
							j += 2; end += 2;
						}
						if (!c.IsOp(",")) break;
						itemStart = j + 1;
						continue;
					}
					if (c.IsOp("(")) d++;
					else if (c.IsOp(")")) d--;
					else if (c.Is("CASE")) caseD++;
					else if (c.Is("END") && caseD > 0) caseD--;
				}
			}
		}

		// index just past the end of the select starting at i (its closing paren or the end)
		static int SelectEnd(List<Token> t, int i)
		{
			int d = 0;
			for (int j = i; j < t.Count; j++)
			{
				if (t[j].IsOp("(")) d++;
				else if (t[j].IsOp(")")) { if (d == 0) return j; d--; }
			}
			return t.Count;
		}

		// Scale of a decimal conversion in each top-level select item (-1 where none).
		public static List<int> DecimalHints(List<Token> t)
		{
			List<int> hints = new List<int>();
			int s = -1;
			for (int i = 0; i < t.Count; i++)
				if (t[i].Is("SELECT")) { s = i; break; }
			if (s < 0) return hints;
			int d = 0, caseD = 0, hint = -1;
			for (int j = s + 1; j < t.Count; j++)
			{
				Token c = t[j];
				if (d == 0 && caseD == 0 && (c.IsOp(",") || c.Is("FROM") || c.Is("UNION")))
				{
					hints.Add(hint);
					hint = -1;
					if (!c.IsOp(",")) return hints;
					continue;
				}
				if (c.IsOp("(")) d++;
				else if (c.IsOp(")")) d--;
				else if (c.Is("CASE")) caseD++;
				else if (c.Is("END") && caseD > 0) caseD--;
				if ((c.Is("decimal") || c.Is("numeric")) && j + 4 < t.Count && t[j + 1].IsOp("(") && t[j + 3].IsOp(","))
					hint = int.Parse(t[j + 4].Text);
			}
			hints.Add(hint);
			return hints;
		}

		#endregion

		#region CREATE TABLE

		// Rewrites CREATE TABLE; identity is the identity column (null if none).
		public static string CreateTable(List<Token> src, Func<string, string> resolveDb, out string table, out string identity, out long seed)
		{
			List<Token> t = new List<Token>(src);
			identity = null;
			seed = 1;
			int open = -1;
			for (int i = 0; i < t.Count; i++)
				if (t[i].IsOp("(")) { open = i; break; }
			int close = Match(t, open);
			List<Token> head = t.GetRange(0, open);
			table = head[head.Count - 1].Text;
			List<Token> outp = new List<Token>();
			outp.AddRange(TSql.Lex(Translate(head, resolveDb)));
			outp.Add(new Token(Tk.Op, "("));
			bool temp = table.StartsWith("#");
			List<List<Token>> items = new List<List<Token>>();
			List<Token> cur = new List<Token>();
			int d = 0;
			for (int j = open + 1; j < close; j++)
			{
				if (t[j].IsOp("(")) d++;
				if (t[j].IsOp(")")) d--;
				if (d == 0 && t[j].IsOp(",")) { items.Add(cur); cur = new List<Token>(); continue; }
				cur.Add(t[j]);
			}
			items.Add(cur);
			bool firstItem = true;
			foreach (List<Token> item in items)
			{
				if (item.Count == 0) continue;
				if (!firstItem) outp.Add(new Token(Tk.Op, ","));
				firstItem = false;
				List<Token> o = new List<Token>();
				bool constraint = item[0].Is("CONSTRAINT") || item[0].Is("PRIMARY") || item[0].Is("UNIQUE") || item[0].Is("FOREIGN") || item[0].Is("CHECK");
				int k = 0;
				bool text = false, isIdentity = false;
				if (!constraint)
				{
					o.Add(item[0]);
					k = 1;
					string type = item[1].Text.ToLowerInvariant();
					k = 2;
					string args = "";
					if (k < item.Count && item[k].IsOp("("))
					{
						int m = Match(item, k);
						for (int q = k; q <= m; q++) args += item[q].Text;
						k = m + 1;
					}
					// The declared type "decimalreal" gives the column REAL affinity in SQLite, so
					// decimal and money columns hold floating values, not exact ones.
					if (type == "decimal" || type == "numeric" || type == "dec") type = "decimalreal";
					else if (type == "money" || type == "smallmoney") { type = "decimalreal"; args = "(19,4)"; }
					else if (type == "smalldatetime") type = "datetime";
					else if (type == "integer") type = "int";
					text = type.Contains("char") || type.Contains("text") || type == "sysname";
					o.Add(new Token(Tk.Raw, type + args));
				}
				for (; k < item.Count; k++)
				{
					Token c = item[k];
					if (c.Is("CLUSTERED") || c.Is("NONCLUSTERED") || c.Is("ROWGUIDCOL")) continue;
					if (c.Is("IDENTITY"))
					{
						isIdentity = true;
						if (k + 2 < item.Count && item[k + 1].IsOp("("))
						{
							bool neg = item[k + 2].IsOp("-");
							// The identity increment is never read, and temporary tables keep seed
							// 1 with no identity name reported.
							if (!temp) seed = long.Parse(item[k + (neg ? 3 : 2)].Text) * (neg ? -1 : 1);
							k = Match(item, k + 1);
						}
						continue;
					}
					// An explicit COLLATE is dropped, and every character column gets COLLATE
					// NOCASE instead, so comparisons are case-insensitive whatever collation the
					// script names.
					if (c.Is("COLLATE")) { k++; continue; }
					if (c.Is("NOT") && k + 1 < item.Count && item[k + 1].Is("NULL") && isIdentity) { k++; continue; }
					if (c.Is("DEFAULT") && k + 1 < item.Count && !item[k + 1].IsOp("(") && item[k + 1].Kind == Tk.Word && !item[k + 1].Is("NULL"))
					{
						o.Add(c);
						int e = k + 1;
						if (e + 1 < item.Count && item[e + 1].IsOp("(")) e = Match(item, e + 1);
						List<Token> expr = item.GetRange(k + 1, e - k);
						o.Add(new Token(Tk.Raw, "(" + Translate(expr, resolveDb) + ")"));
						k = e;
						continue;
					}
					if (c.IsOp("(") && k > 0 && item[k - 1].Is("DEFAULT"))
					{
						int e = Match(item, k);
						o.Add(new Token(Tk.Raw, "(" + Translate(item.GetRange(k + 1, e - k - 1), resolveDb) + ")"));
						k = e;
						continue;
					}
					o.Add(c);
				}
				if (isIdentity && !temp) identity = item[0].Text;
				if (text) o.Add(new Token(Tk.Raw, "COLLATE NOCASE"));
				outp.AddRange(o);
			}
			outp.Add(new Token(Tk.Op, ")"));
			return Render(outp);
		}

		#endregion
	}
}
