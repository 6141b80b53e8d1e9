// Stands in for SQL Server's database catalogue: each database is one SQLite file
// (<name>.sqlite) in the data folder; master, tempdb, model and msdb always exist.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
	class SqlError : Exception
	{
		public int Number;
		public int Class;

		public SqlError(int number, string message) : this(number, 16, message)
		{
		}

		public SqlError(int number, int cls, string message) : base(message)
		{
			Number = number;
			Class = cls;
		}
	}

	static class Databases
	{
		public static string Folder;
		public static readonly object Sync = new object();
		const string Ext = ".sqlite";

		public static void Init(string folder)
		{
			Folder = folder;
			Directory.CreateDirectory(folder);
			// tempdb persists between starts here, since it is only created when its file is
			// missing; SQL Server rebuilds tempdb at each start.
			foreach (string name in new string[] { "master", "tempdb", "model", "msdb" })
				if (FileOf(name) == null)
					Create(name);
		}

		public static string FileOf(string name)
		{
			foreach (string f in Directory.GetFiles(Folder, "*" + Ext))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
					return f;
			return null;
		}

		public static string NameOf(string name)
		{
			string f = FileOf(name);
			return f == null ? null : Path.GetFileNameWithoutExtension(f);
		}

		public static List<string> Names()
		{
			List<string> list = new List<string>();
			foreach (string f in Directory.GetFiles(Folder, "*" + Ext))
				list.Add(Path.GetFileNameWithoutExtension(f));
			list.Sort(StringComparer.OrdinalIgnoreCase);
			return list;
		}

		public static SqliteConnection Open(string name)
		{
			string f = FileOf(name);
			if (f == null)
				throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
			SqliteConnection c = new SqliteConnection("Data Source=" + f + ";Version=3;");
			c.Open();
			Exec(c, "PRAGMA busy_timeout=30000");
			return c;
		}

		public static void Exec(SqliteConnection c, string sql)
		{
			using (SqliteCommand cmd = c.CreateCommand())
			{
				cmd.CommandText = sql;
				cmd.ExecuteNonQuery();
			}
		}

		public static void Create(string name)
		{
			lock (Sync)
			{
				if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Length == 0)
					throw new SqlError(102, "Incorrect syntax near '" + name + "'.");
				if (FileOf(name) != null)
					throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
				// Unlike SQL Server, a new database is not copied from model: it gets only the two
				// bookkeeping tables.
				SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Folder, name + Ext) + ";Version=3;");
				c.Open();
				Exec(c, "CREATE TABLE __procs (name TEXT PRIMARY KEY COLLATE NOCASE, src TEXT)");
				Exec(c, "CREATE TABLE __ident (tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT, last INTEGER)");
				if (name == "master")
					Exec(c, "CREATE TABLE sysdatabases (name nvarchar(128) COLLATE NOCASE, dbid smallint, filename nvarchar(260))");
				c.Close();
			}
		}

		public static void Drop(string name, string current)
		{
			lock (Sync)
			{
				string f = FileOf(name);
				if (f == null || IsSystem(name))
					throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
				// Only the caller's own current database counts as in use; SQL Server refuses with
				// 3702 while any session uses it.
				if (string.Equals(name, current, StringComparison.OrdinalIgnoreCase))
					throw new SqlError(3702, "Cannot drop database \"" + name + "\" because it is currently in use.");
				File.Delete(f);
				if (File.Exists(f + "-journal")) File.Delete(f + "-journal");
			}
		}

		public static void Rename(string oldName, string newName)
		{
			lock (Sync)
			{
				string f = FileOf(oldName);
				if (f == null || IsSystem(oldName))
					throw new SqlError(15010, "The database '" + oldName + "' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
				if (FileOf(newName) != null)
					throw new SqlError(1801, "Database '" + newName + "' already exists. Choose a different database name.");
				File.Move(f, Path.Combine(Folder, newName + Ext));
			}
		}

		static bool IsSystem(string name)
		{
			foreach (string s in new string[] { "master", "tempdb", "model", "msdb" })
				if (string.Equals(s, name, StringComparison.OrdinalIgnoreCase)) return true;
			return false;
		}

		// master.sysdatabases mirrors the data folder; file names look like SQL Server's.
		public static void RefreshSysDatabases()
		{
			lock (Sync)
			{
				SqliteConnection c = Open("master");
				try
				{
					using (SqliteTransaction tx = c.BeginTransaction())
					{
						Exec(c, "DELETE FROM sysdatabases");
						// Ids follow name order, so they shift as databases come and go; SQL
						// Server gives master, tempdb, model and msdb the ids 1 to 4.
						int id = 1;
						foreach (string n in Names())
						{
							using (SqliteCommand cmd = c.CreateCommand())
							{
								cmd.CommandText = "INSERT INTO sysdatabases (name, dbid, filename) VALUES (@n, @i, @f)";
								cmd.Parameters.AddWithValue("@n", n);
								cmd.Parameters.AddWithValue("@i", id++);
								cmd.Parameters.AddWithValue("@f", "C:\\Program Files\\Microsoft SQL Server\\MSSQL\\Data\\" + n + ".mdf");
								cmd.ExecuteNonQuery();
							}
						}
						tx.Commit();
					}
				}
				finally
				{
					c.Close();
				}
			}
		}
	}
}
