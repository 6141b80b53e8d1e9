/*
 * Keeps SQL Server connection settings in properties, turns them into connection strings, and uses
 * them to probe a server, find where its data files live, and create a database from SQL script
 * files. CreateADatabase is the main path. It resolves a file directory through
 * GetSQLServerFileDirectory, checks IsAccessible and IsDatabaseExist, issues CREATE DATABASE and
 * two ALTER DATABASE statements, then runs two scripts through RunScriptFile. Each created name is
 * recorded in _databases, which Commit clears. Most of the later virtual members return fixed
 * empty or false values.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Diagnostics;

namespace BELMEDOR.API
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance be used by reference across application
    /// domain boundaries.
    /// </summary>
    public class DBConfig : MarshalByRefObject
    {
        public DBConfig()
        {
            // _databases must exist before CreateADatabase adds to it and Commit clears it; the
            // other fields start null or false until the properties set them.
            _databases = new StringCollection();
        }


        /// <summary>
        /// Uses integrated security when WindowsAuthentication is true, otherwise the user id and
        /// password. A null databaseName leaves out the database keyword, so the login's default
        /// database applies. For example, server S, user U, password P and database D give "persist
        /// security info=False; user id=U; password=P;server=S; database=D".
        /// </summary>
        protected string GetConnectionString(string databaseName)
        {
            string connString = "";
            if (_usingWindowsAuthentication)
            {
                connString = "Persist Security Info=False;"
                             + "Integrated Security=SSPI;" + "server=" + _serverName;
            }
            else
            {
                connString = "persist security info=False; user id=" + _userName
                             + "; password=" + _password + ";" + "server=" + _serverName;
            }

            if (databaseName != null)
                connString = connString + "; database=" + databaseName;

            // Returns null whenever ServerName or UserName is null or empty, even under Windows
            // authentication where UserName is not put into the string, so UserName must be set in
            // both modes.
            if (_serverName == null || _serverName == "" || 
                _userName == null || _userName == "")
                return null;

            return connString;
        }

        /// <summary>
        /// Uses DatabaseName for the database keyword; the connection comes back unopened, and the
        /// caller opens and disposes it.
        /// </summary>
        public SqlConnection GetSqlConnection()
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = GetConnectionString(_databaseName) ;

            return conn;
        }


        /// <summary>
        /// Returns true only when the server is reachable, the database did not exist, creation
        /// succeeded and both scripts ran. It returns false without creating anything when the
        /// server is unreachable, the name exists, or the file directory is empty. A null
        /// databaseName falls back to DatabaseName, and a non-null buildNumber is appended to the
        /// logical and physical file names.
        /// </summary>
        protected bool CreateADatabase(string databaseName, string scriptFile, 
            string DatescriptFile, string buildNumber)
        {
            // A DBDirectory value takes precedence; when it is unset, the directory holding
            // master's data file is looked up and cached in the field for later calls.
            if ( _databaseFileDir == null)
                _databaseFileDir = GetSQLServerFileDirectory(null);

            bool succeed = false;
            string dbName = databaseName == null ? this.DatabaseName : databaseName;

            try
            {
                if ( IsAccessible(null) && !IsDatabaseExist(dbName) )
                {
                    if (_databaseFileDir.Length == 0)
                        return false;

                    // With dbName Sales and buildNumber 12, the logical names become Sales_LOG_12
                    // and Sales_DATA_12, and the physical base becomes dir\Sales_12.
                    string logicalDBName = dbName + "_LOG";
                    if (buildNumber != null)
                        logicalDBName = logicalDBName + "_" + buildNumber;
                    string logicalName = dbName + "_DATA";
                    if (buildNumber != null)
                        logicalName = logicalName + "_" + buildNumber;

                    string physicalName = _databaseFileDir + "\\" + dbName;
                    if (buildNumber != null)
                        physicalName = physicalName + "_" + buildNumber;

                    string physicalDBName = physicalName + ".mdf";

                    // The file system is only checked when the server runs on this machine,
                    // matched by computer name alone or followed by a backslash and an instance
                    // name; for a remote server the path goes to SQL Server unchecked.
                    string serverName = System.Windows.Forms.SystemInformation.ComputerName.ToString();
                    if ( _serverName.ToUpper() == serverName.ToUpper() 
                        || _serverName.ToUpper().StartsWith(serverName.ToUpper() + "\\"))
                    {
                        if ( !System.IO.Directory.Exists(_databaseFileDir) )
                            System.IO.Directory.CreateDirectory(_databaseFileDir);

                        // Appends A until no .mdf of that name exists, so a taken Sales.mdf gives
                        // SalesA.mdf, then SalesAA.mdf; the .ldf shares the same base name.
                        while (System.IO.File.Exists(physicalDBName))
                        {
                            physicalName = physicalName + "A";
                            physicalDBName = physicalName + ".mdf";
                        }
                    }

                    string DBName = physicalName + ".mdf";
                    string logName = physicalName +".ldf";

                    // Connects without a database keyword because the new database does not exist
                    // yet.
                    SqlConnection conn = new SqlConnection();
                    conn.ConnectionString = GetConnectionString(null);
                    conn.Open();

                    SqlCommand cmd = conn.CreateCommand();
                    // Closing brackets in identifiers and single quotes in file paths are doubled
                    // so names containing them stay inside their bracket or string literal. The
                    // data file is capped at 512MB and grows 20%; the log starts at 3MB and grows
                    // 1MB.
                    cmd.CommandText = @"CREATE DATABASE [" + dbName.Replace("]", "]]") 
                        + @"] ON PRIMARY " + "(Name=[" + logicalName.Replace("]", "]]") + "],FileName='" + DBName.Replace("'", "''") + "',MaxSize= 512MB,FileGrowth= 20%) " 
                        + "LOG ON (Name=[" + logicalDBName.Replace("]", "]]") 
                        + "],FileName='" + logName.Replace("'", "''") +"',Size= 3MB,MaxSize= 512MB,FileGrowth= 1MB )";
                    cmd.ExecuteNonQuery();

                    // Auto-shrink and simple recovery are set on the new database before any
                    // script runs against it.
                    cmd.CommandText = "ALTER DATABASE [" + dbName.Replace("]", "]]") + "] SET AUTO_SHRINK ON" ;                                                                      
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = "ALTER DATABASE [" + dbName.Replace("]", "]]") + "] SET RECOVERY SIMPLE" ;                                                                      
                    cmd.ExecuteNonQuery();
                    conn.Close();

                    // The second script runs only if the first succeeded, because &&
                    // short-circuits; either failure leaves the database created while the method
                    // returns false.
                    if ( RunScriptFile(dbName, scriptFile) && RunScriptFile(dbName, DatescriptFile) )
                            succeed = true;

                    // The name is recorded whether or not the scripts succeeded, since the
                    // database itself now exists.
                    _databases.Add(dbName);
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                throw e;
            }

            return succeed;
        }

        /// <summary>
        /// Splits the script into batches at lines that start with GO, ignoring case, and executes
        /// each batch when its GO line is reached. Tabs become spaces, and text from the first --
        /// on a line is dropped; lines are joined with spaces, so a line comment no longer ends the
        /// statement. Text after the last GO line is not executed. A SqlException is written to the
        /// event log and gives false; other exceptions, such as a missing file, propagate.
        /// </summary>
        protected bool RunScriptFile(string databaseName, string scriptFileName)
        {
            bool succeeded = false;
            SqlConnection conn = new SqlConnection();
            System.IO.StreamReader sr = null;
            try
            {
                conn.ConnectionString = GetConnectionString(databaseName);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                sr = System.IO.File.OpenText(scriptFileName);
                string s = "";

                while(sr.Peek() >= 0)
                {
                    string tmp = sr.ReadLine();
                    if(tmp.ToUpper().StartsWith("GO"))
                    {
                        cmd.CommandText = s;
                        cmd.ExecuteNonQuery();
                        s = "";
                    }
                    else
                    {
                        string temp = tmp.Replace('\t',' ');

                        int cmtIndex = temp.IndexOf("--");
                        if (-1 != cmtIndex)
                            s = s + temp.Substring(0, cmtIndex) + " ";
                        else
                            s = s + temp + " ";
                    }
                }
                // Reached only when every batch executed; a failing batch stops the loop, and the
                // batches after it do not run.
                succeeded = true;
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                string sMsg = e.ToString();
                EventLog MyLog = new EventLog();
                MyLog.Source = "Sitekeeper";
                MyLog.WriteEntry(sMsg, EventLogEntryType.Error);
            }
            finally
            {
                // The reader and the connection are closed whether the script ended normally or
                // through an exception.
                if (sr != null)
                    sr.Close();
                if (conn != null)
                    conn.Close();
            }

            return succeeded;
        }

        public virtual StringCollection GetServerList()
        {
            StringCollection names = new StringCollection();

     
            return names;
        }


        /// <summary>
        /// Tests reachability by opening and closing a connection; a SqlException yields false and
        /// is not logged. Passing null checks the server without naming a database.
        /// </summary>
        public virtual bool IsAccessible(string databaseName)
        {
            bool accessible = false;

            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = GetConnectionString(databaseName);

            try
            {
                conn.Open();
                accessible = true;
                conn.Close();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                string sMsg = e.ToString();
            }

            return accessible;
        }

        /// <summary>
        /// Returns the server's version string, or an empty string when the connection fails with a
        /// SqlException.
        /// </summary>
        public virtual string getSQLServerVersion()
        {
            string version = "";

            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = GetConnectionString(null);

            try
            {
                conn.Open();
                version = conn.ServerVersion.ToString();
                conn.Close();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                string sMsg = e.ToString();
            }

            return version;
        }

        public virtual string GetSQLServerFileDirectory()
        {
            return GetSQLServerFileDirectory(null);
        }

        /// <summary>
        /// Reads name and filename rows from sysdatabases in master and cuts the matching file path
        /// at its last backslash, so D:\Data\Sales.mdf gives D:\Data. A null name means master. The
        /// result stays C:\ when the database is not listed, when the path has no backslash or only
        /// a leading one, or when a SqlException occurs, which is logged.
        /// </summary>
        public virtual string GetSQLServerFileDirectory(string DatabaseName)
        {
            string fileDirectory = "C:\\";

            SqlConnection conn = new SqlConnection();
            try
            {
                conn.ConnectionString = GetConnectionString("master");
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT name, filename FROM sysdatabases";
                SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    string database = DatabaseName == null ? "master" : DatabaseName;
                    // Uses exact string equality, so the name must match the stored case, unlike
                    // the case-insensitive check in IsDatabaseExist.
                    if ( database == rdr.GetString(0) )
                    {
                        string sFile = rdr.GetString(1) ;
                        string delim = "\\";
                        char[] delimiters = delim.ToCharArray();
                        int index = sFile.LastIndexOfAny(delimiters);
                        if ( index == -1 || index == 0)
                            break;

                        fileDirectory = sFile.Substring(0, index);
                        break;
                    }   
                }

                rdr.Close();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                string sMsg = e.ToString();
                EventLog MyLog = new EventLog();
                MyLog.Source = "Sitekeeper";
                MyLog.WriteEntry(sMsg, EventLogEntryType.Error);
            }

            conn.Close();
            return fileDirectory;
        }

        /// <summary>
        /// Scans sp_databases output for a case-insensitive name match; a SqlException is logged
        /// and leaves the result false. databaseName must not be null, since ToUpper is called on
        /// it outside any null check.
        /// </summary>
        public virtual bool IsDatabaseExist(string databaseName) 
        {
            bool exist = false;
            SqlConnection conn = new SqlConnection();
            try
            {
                conn.ConnectionString = GetConnectionString(null);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"EXEC sp_databases";
                SqlDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    if ( databaseName.ToUpper() == rdr.GetString(0).ToUpper() )
                    {
                        exist = true;
                        break;
                    }   
                }

                rdr.Close();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                string sMsg = e.ToString();
                EventLog MyLog = new EventLog();
                MyLog.Source = "Sitekeeper";
                MyLog.WriteEntry(sMsg, EventLogEntryType.Error);
            }

            conn.Close();
            return exist;
        }

        private string _serverName = null;
        private string _userName = null;
        private string _password = null;
        private string _databaseName = null;
        /// <summary>
        /// Names of databases created by CreateADatabase since the last Commit.
        /// </summary>
        private StringCollection _databases;
        /// <summary>
        /// While null, CreateADatabase fills it from the server on first use.
        /// </summary>
        private string _databaseFileDir = null;
        private bool _usingWindowsAuthentication = false;
        private string _logonUserName;
        private uint _UserID;
        #region Properties
        public virtual string LogonUserName
        {
            get { return _logonUserName; }
            set { _logonUserName = value; }
        }

        public uint UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public virtual string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public virtual string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public virtual string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public virtual string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        public virtual bool WindowsAuthentication
        {
            get {return _usingWindowsAuthentication; }
            set {_usingWindowsAuthentication = value; }
        }

        public virtual string DBDirectory
        {
            get {return _databaseFileDir; }
            set {_databaseFileDir = value; }
        }

        /// <summary>
        /// Fixed at c:\ and independent of DBDirectory.
        /// </summary>
        public virtual string DefaultDBDirectory
        {
            get {return @"c:\"; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Forgets the recorded database names; the databases themselves are left in place.
        /// </summary>
        public virtual void Commit()
        {
            _databases.Clear();
        }
        public virtual void RollBack()
        {
            foreach (string dbName in _databases)
                dbName.Trim();
        }
        /// <summary>
        /// This and the members after it return fixed false or empty values or do nothing; being
        /// virtual, a subclass can replace them.
        /// </summary>
        public virtual bool CreateDatabase(string databaseName)
        {
            return false;
        }
        public virtual void Load(string configName, string DBName)
        {}
        public virtual void SaveAs(string configName, string DBName)
        {}

        public virtual StringCollection GetMyDatabaseNames(bool getAllSupported)
        {
            StringCollection Databases = new StringCollection();
            return Databases;
        }

        public virtual bool IsMSDEInstalled()
        {
            return false;
        }

        public virtual bool MigrationRequired(string databaseName)
        {
            return false;
        }

        public virtual bool IsMyDatabase(string databaseName)
        {
            return false;
        }

        public virtual string MSDEDownloadURL
        {
            get
            {
                return "";
            }
        }

        public virtual void MigrateDatabase(string databaseName, bool RemoveOldDB)
        {}

        public virtual void AlterDatabase(string databaseName)
        {}
        #endregion
    }
}
