/*
 * Keeps SQL Server connection settings for the application and uses them to find, create, upgrade
 * and clean its databases. SKDBConfig builds on DBConfig: the constructor sets defaults and then
 * loads stored values through SKDBSettings, and Commit saves them, creates a database user for the
 * logon name and restarts the job scheduler. SKDBSettings holds one set of main credentials read
 * through SKDB under either the default config name or the logon user name, and keeps further
 * named configurations as rows of the MultiDBList table in that main database. Each database's
 * version is read from its Config table, and that number decides whether the database is listed,
 * accepted or migrated. PermissionManager builds a CredentialList lazily from a stored procedure,
 * and both classes walk it through one shared dictionary enumerator. SKHelper wraps native imports
 * and copies agent files.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Collections;
using System.Net.NetworkInformation;

using Microsoft.Win32;

using LORRITOR.Sitekeeper.Scheduler;
using LORRITOR.Sitekeeper.Share;
using LORRITOR.Sitekeeper.SKDefs;
using BELMEDOR.API;
using BELMEDOR.Share.Exception;
using BELMEDOR.Grouping.Share.Threading;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
	/// <summary>
	/// Sitekeeper database configuration for UCC.
	/// </summary>
	public class SKDBConfig : DBConfig
	{
		/// <summary>
		/// Passed to SaveAs as the DBName in Commit; null means the main settings rather than a
		/// MultiDBList row.
		/// </summary>
		private string _DatabaseID;
        
        /// <summary>
        /// Set by Load, with null replaced by the default name, and handed back to SaveAs by
        /// Commit.
        /// </summary>
        private string                  _configName            = Database.DefaultDBConfigName;

		/// <summary>
		/// Both constructors go through _Init; passing null makes Load use the default config name.
		/// </summary>
		public SKDBConfig()
		{
			_Init(null);
		}

		public SKDBConfig( string configName )
		{
			_Init( configName );
		}

		public virtual string DatabaseID
		{
			get
			{
				return _DatabaseID;
			}
			set
			{
				_DatabaseID = value;
			}
		}

		/// <summary>
		/// Loads the main settings, because a null DBName selects the main set rather than a named
		/// row.
		/// </summary>
		private void Load()
		{
			Load( Database.DefaultDBConfigName, null );
		}

		/// <summary>
		/// RollBack runs first, so the base state is reset before new values arrive. The properties
		/// change only when SKDBSettings.Load returns true. With a null or empty DBName that call
		/// returns true even if nothing was read, and the properties then take empty strings. Any
		/// SKException is caught and dropped, so the call never fails outward.
		/// </summary>
		public override void Load( string configName, string DBName )
		{
			try
			{
				RollBack();
	            
				_configName = (configName == null) ? Database.DefaultDBConfigName : configName;

                SKDBSettings DBSetting;

				// The second argument is true, so the settings come from the default config key
				// and not from one named after the logon user.
				DBSetting = new SKDBSettings( LogonUserName, true );
				string  ServerName;
				string  DatabaseName;
				string  UserName;
				string  Password;
				bool    WindowsAuthentication;            
				if( DBSetting.Load( out ServerName, out DatabaseName, out UserName, out Password, out WindowsAuthentication, DBName ) )
				{
					this.ServerName             = ServerName;
					base.DatabaseName           = DatabaseName;
					this.UserName               = UserName;
					this.Password               = Password;
					this.WindowsAuthentication  = WindowsAuthentication;
				}
			}
			catch( SKException e )
			{
				e.ToString();
			}
		}

		/// <summary>
		/// A null or empty DBName writes the main settings through SKDB. Any other value inserts or
		/// updates the MultiDBList row with that name. SKDBSettings.Save throws on its own
		/// failures, and a false return is also turned into ErrorUpdateRegistry.
		/// </summary>
		public override void SaveAs( string configName, string DBName )
		{
            if( configName == null )
                configName = Database.DefaultDBConfigName;
	        
			SKDBSettings DBSetting;
			DBSetting = new SKDBSettings( LogonUserName, true );
			if( !DBSetting.Save( ServerName, DatabaseName, UserName, Password, WindowsAuthentication, DBName ) )
			{
				throw new SKException( SKException.Error.ErrorUpdateRegistry );
			}
            
		}

		/// <summary>
		/// Settings are stored before the base commit. A user for the logon name is then created
		/// against them, and the scheduler restart comes last.
		/// </summary>
		public override void Commit()
		{
            SaveAs(_configName, _DatabaseID);
            base.Commit();
                
			// The status written to ret is not checked afterwards.
			uint  ret = 0;
			SKDB.CreateNewUser( LogonUserName, out ret );

            JobScheduler scheduler = JobScheduler.GetInstance();
            scheduler.Restart();
            // stop and restart the scheduler so that old jobs info are updated
            
		}

		public override void RollBack()
		{
			base.RollBack();
		}

		/// <summary>
		/// Get the server list from SQL Browser
		/// </summary>
		////////////////////////////////////////////////////////////////////////////////
		// Since the current service account may not have the permission to browse the
		// server, in this case, we cannot list the difference server from network,
		// instead we can only look up the available database server from local registry.
		////////////////////////////////////////////////////////////////////////////////
		public override System.Collections.Specialized.StringCollection GetServerList()
		{
			// Starts from the list SKDB returns and adds the configured server when it is missing.
			// IndexOf compares exactly, so "LOCALHOST" and "localhost" would both end up in the
			// list.
			System.Collections.Specialized.StringCollection servers;
			servers = SKDB.GetServerList();

			//Add the server in config if needed
			if( ServerName.Length != 0 )
			{
				if( servers.IndexOf( ServerName.ToString() ) == -1 )
					servers.Add( ServerName.ToString() );
			}

			return servers;
		}

		/// <summary>
		/// Get database name list that are compatible with the current application.
		/// </summary>
		public override System.Collections.Specialized.StringCollection GetMyDatabaseNames(bool getAllSupported)
		{
			// Lists every database with sp_databases and skips names ending in
			// SK_Multi_DB_Name_EXE. For each remaining name it opens a further connection through
			// _GetSKDBVersion. With getAllSupported false only databases at SKDBVer_Current are
			// kept. With it true, any version that _IsSupportedDBVersion accepts is also kept, for
			// example one at SKDBVer_1_6.
			System.Collections.Specialized.StringCollection      DBs;
			DBs = new System.Collections.Specialized.StringCollection();
			DBs.Clear();

			SqlConnection   con;  
			con = new SqlConnection();
			try
			{
				con.ConnectionString = GetConnectionString( null ); 
				con.Open();
				SqlCommand   cmd;
                cmd = con.CreateCommand();
				cmd.CommandText = "EXEC sp_databases";
				SqlDataReader   r;
				r = cmd.ExecuteReader();
				while( r.Read() )
				{
					String DatabaseName = r.GetString(0);

					DatabaseName = DatabaseName.Trim();
					if( DatabaseName.EndsWith( Database.SK_Multi_DB_Name_EXE ) )   // Hide this database from the list!!
						continue;

					int     DBVersion    = _GetSKDBVersion( DatabaseName );
					if( ( getAllSupported && _IsSupportedDBVersion( DBVersion) ) || ( DBVersion == Database.SKDBVer_Current ) )
					{
						DBs.Add( DatabaseName );
					}
				}
				r.Close();
			}
			catch( SqlException  exc )
			{
				String  errMsg;
				errMsg = exc.ToString();
				// The SQL error text is carried inside the SKException so callers see the cause.
				throw new SKException( SKException.Error.ErrorCannotBrowserDB, errMsg );
			}
			con.Close();

			return DBs;
		}

		/// <summary>
		/// Check whether MSDE is installed.
		/// </summary>
		public override bool IsMSDEInstalled()
		{
			// Scans every installed service for the name MSSQL$SITEKEEPER. ToUpper makes the match
			// case-insensitive, and the scan stops at the first hit. A Win32Exception while
			// listing services is reported as ErrorMSDENotInstalled.
			bool    installed = false;
			try
			{
				System.ServiceProcess.ServiceController[]         ctrls;

				ctrls = ( System.ServiceProcess.ServiceController[] ) System.ServiceProcess.ServiceController.GetServices();
				for( int i = 0; i < ctrls.GetLength( 0 ); ++i )
				{   
					if ( ctrls[i].ServiceName.ToUpper() == "MSSQL$SITEKEEPER" )
					{
						installed = true;
						break;
					}
				}
			}
			catch( System.ComponentModel.Win32Exception e )
			{
				e.ToString();
				throw new SKException( SKException.Error.ErrorMSDENotInstalled );
			}
			catch( System.NotImplementedException )
			{
				// Mono lists no services on this platform, so no engine service is installed here.
			}

			return installed;
		}

		/// <summary>
		/// A null name checks the configured database. The result is true only for a supported
		/// version that is not current: SKDBVer_2_0 gives true, SKDBVer_Current gives false.
		/// </summary>
		public override bool MigrationRequired( string databaseName )
		{
			int     version = _GetSKDBVersion( (databaseName == null) ? DatabaseName : databaseName );
			return _IsSupportedDBVersion( version ) && ( version != Database.SKDBVer_Current );
		}

		/// <summary>
		/// Queries the server on every read and yields 0 when the version cannot be read.
		/// </summary>
		public int DatabaseVersion
		{
			get
			{
				return _GetSKDBVersion( DatabaseName );
			}
		}

		/// <summary>
		/// Accepts any supported version, including the current one.
		/// </summary>
		public override bool IsMyDatabase( string databaseName )
		{
			return _IsSupportedDBVersion( _GetSKDBVersion( databaseName ) );
		}

		/// <summary>
		/// Returns the web link unless the installer file exists locally. The install path and
		/// MSDE_INSTALLATION_NAME are joined with no separator added between them.
		/// </summary>
		public override string MSDEDownloadURL
		{
			get
			{
				// by default, we use the web link
				string url = "http://www.vendor.example/sitekeeper/msde.asp";
				
				string	InstallPath;
				InstallPath = SKDB.GetInstallPath();
				// if we have MSDE local file, we direct user to the local file
				if( System.IO.File.Exists( InstallPath + Database.MSDE_INSTALLATION_NAME ) )
				{
					url = InstallPath + Database.MSDE_INSTALLATION_NAME;
				}
							
				return url;
			}
		}

		/// <summary>
		/// Runs against the named database: it widens two columns, then removes orphan rows. The
		/// deletes are ordered so each one sees the previous one's effect. MachineGroup rows
		/// without a Machine go first. GroupInfo rows with GroupType at or above 0x800000 that lost
		/// their last MachineGroup row go next. GroupTree rows whose group is gone go last. No
		/// transaction wraps the statements, and a SqlException is swallowed, so statements before
		/// a failure stay applied.
		/// </summary>
		public override void AlterDatabase(string databaseName)
		{
		    try
			{
				SqlConnection   con;
				con = new SqlConnection();
				con.ConnectionString = GetConnectionString( databaseName );
				con.Open();
				SqlCommand   cmd;
				cmd = con.CreateCommand();

				//1. fix the varchar length
				cmd.CommandText = "ALTER TABLE GroupInfo ALTER COLUMN GroupPath nvarchar(4000)";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "ALTER TABLE Property ALTER COLUMN PropValue nvarchar(4000)";
				cmd.ExecuteNonQuery();

				//2. clean up orphan records
				cmd.CommandText = "delete from MachineGroup where not exists (select MachineID from Machine where Machine.MachineID = MachineGroup.MachineID)";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from GroupInfo where GroupType >= 0x800000 and not exists (select GroupID from MachineGroup where MachineGroup.GroupID = GroupInfo.GroupID)";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from GroupTree where not exists (select GroupID from GroupInfo where GroupInfo.GroupID = GroupTree.GroupID)";
				cmd.ExecuteNonQuery();

				con.Close();
			}
			catch( SqlException e )
			{
				e.ToString();
			}
		}

		/// <summary>
		/// Does nothing unless MigrationRequired is true. It renames the database to name_OLD,
		/// creates a fresh database under the original name, and runs the conversion procedures
		/// inside it against the old one. It then rewrites license dates and can drop the old copy.
		/// On any exception it undoes the rename and creation and throws
		/// ErrorCannotMigrateDatabase.
		/// </summary>
		public override void MigrateDatabase( string databaseName, bool RemoveOldDB )
		{
			if( MigrationRequired( databaseName ) )
			{
        		// These flags record how far the migration got, so the handler undoes exactly
        		// those steps.
        		bool            createdNewDB = false;
				bool            renamedOldDB = false;
				string          oldDatabaseName;

				// For example "SKDatabase" becomes "SKDatabase_OLD". If a database with that name
				// already exists, sp_renamedb fails before anything has changed.
				oldDatabaseName = databaseName + "_OLD";

				SqlConnection   con = new SqlConnection();

                try
                {
				    // Read while the database still carries its original name, before the rename.
				    if( null == DBDirectory )
					    DBDirectory = GetSQLServerFileDirectory( databaseName );

				    // First we try not to delete the database directly, instead we rename it
				    con.ConnectionString = GetConnectionString( null );
				    con.Open();

				    SqlCommand    cmd;
				    cmd = con.CreateCommand();
				    cmd.CommandText = "EXEC sp_renamedb @oldName, @newName";
				    cmd.Parameters.AddWithValue( "@oldName", databaseName );
				    cmd.Parameters.AddWithValue( "@newName", oldDatabaseName );
				    cmd.ExecuteNonQuery();

				    // The connection must be closed before its ConnectionString can be changed for
				    // the next step. renamedOldDB is set only after the rename succeeded.
				    con.Close();
				    renamedOldDB = true;

				    // create a new database with a new name
				    createdNewDB = CreateDatabase( databaseName );

				    // now we transform the table data from the old datbase to the new one
				    con.ConnectionString = GetConnectionString( databaseName );
				    con.Open();
				    cmd = con.CreateCommand();

				    cmd.CommandText = "EXEC procDBAddBrackets @oldDatabaseName";
				    cmd.Parameters.AddWithValue( "@oldDatabaseName", oldDatabaseName );
				    cmd.ExecuteNonQuery();

				    // The 600-second timeout stays on cmd for every later statement. The
				    // @oldDatabaseName parameter added above also stays in cmd.Parameters and is
				    // reused by procConvertTables.
				    cmd.CommandTimeout = 600;
				    cmd.CommandText = "EXEC procConvertTables @oldDatabaseName";
				    cmd.ExecuteNonQuery();

				    System.Collections.Specialized.StringCollection     LicenseIDs    = new System.Collections.Specialized.StringCollection();
				    System.Collections.Specialized.StringCollection     Notes         = new System.Collections.Specialized.StringCollection();
				    LicenseIDs.Clear();
				    Notes.Clear();

				    cmd.CommandText = "SELECT LicenseID,Notes FROM Licenses";
				    SqlDataReader    r = cmd.ExecuteReader();
            
				    // Column 1 is Notes. Rows with blank Notes are skipped, and IDs and notes are
				    // added in pairs so index i matches in both collections. A NULL Notes value
				    // makes GetString throw, which also aborts the migration.
				    while( r.Read() )
				    {
					    string PurchaseDate = r.GetString(1);
					    PurchaseDate = PurchaseDate.Trim();
					    if( PurchaseDate.Length != 0 )
					    {
						    Notes.Add( PurchaseDate );

						    String   strId = r.GetSqlInt32(0).ToString();
						    strId = strId.Trim();
						    LicenseIDs.Add( strId );
					    }
				    }
				    r.Close();

				    // Notes holds milliseconds since 1970-01-01. For example, 86400000 gives
				    // 1/2/1970, and only month, day and year are kept. A value Int64.Parse cannot
				    // read throws a FormatException, which the handler below treats as a failed
				    // migration.
				    for( int i = 0; i < LicenseIDs.Count; i++ )
				    {
					    DateTime	StartTime;
					    StartTime = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );
					    DateTime	localTime;
					    localTime = StartTime.AddMilliseconds( Int64.Parse( Notes[i] ) );

					    // The date text is built as month/day/year for style 101, and the time of
					    // day is dropped. For example 1000000000000 ms gives 9/9/2001 01:46:40,
					    // written as CONVERT(DATETIME,'9/9/2001 00:00:00',101).
					    string	convertedDate      =     "CONVERT(DATETIME,'" + localTime.Month.ToString() + "/" + localTime.Day.ToString() + "/" + localTime.Year.ToString() + " 00:00:00',101)";
					    // LicenseID comes from GetSqlInt32, so it is digits only. Notes is cleared
					    // in the same statement so the value is not converted twice.
					    cmd.CommandText = "UPDATE Licenses SET PurchaseDate=" + convertedDate + ",Notes='' WHERE LicenseID=" + LicenseIDs[i];
					    cmd.ExecuteNonQuery();
				    }

				    // now delete the renamed database
				    if( RemoveOldDB )
				    {
					    // Bracket-quoted with any ] doubled, so the name cannot end the identifier
					    // early.
					    cmd.CommandText = "DROP DATABASE [" + oldDatabaseName.Replace( "]", "]]" ) + "]";
					    cmd.ExecuteNonQuery();
				    }

				    con.Close();
			    }
			    catch( Exception se )
			    {
				    string   exMsg = se.ToString();

				    // 0x01 is the Open bit of ConnectionState, so the connection is closed only if
				    // a step left it open.
				    if( 0 != ( (int)con.State & 0x01 ) )
					    con.Close();

				    // The new database is dropped before the old one is renamed back, because
				    // sp_renamedb cannot take a name that still exists.
				    if( createdNewDB || renamedOldDB )
				    {
					    try
					    {
						    con.ConnectionString = GetConnectionString( null );
						    con.Open();

						    SqlCommand    cmd;
						    cmd = con.CreateCommand();

						    if( createdNewDB )
						    {
							    cmd.CommandText = "DROP DATABASE [" + ( databaseName ?? "" ).Replace( "]", "]]" ) + "]";
							    cmd.ExecuteNonQuery();
						    }

						    if( renamedOldDB )
						    {
							    // A fresh command is used here, so these parameters do not mix
							    // with earlier ones.
							    cmd.CommandText = "EXEC sp_renamedb @oldName, @newName";
							    cmd.Parameters.AddWithValue( "@oldName", oldDatabaseName );
							    cmd.Parameters.AddWithValue( "@newName", databaseName );
							    cmd.ExecuteNonQuery();
						    }
						    con.Close();
					    }
					    catch( SqlException sqle )
					    {
						    // Cleanup failures are appended rather than replacing the message, so
						    // the original cause stays first.
						    exMsg += " During the clean up for failure of migration:" + sqle.ToString();
					    }
				    }

				    throw new SKException( SKException.Error.ErrorCannotMigrateDatabase, exMsg );
                }
                finally
                {
                    // Runs on success and failure alike, but only when a migration was attempted.
                    SystemEvent.Pulse( Grouping.DataChangeEventName );
                }
			}
		}

		/// <summary>
		/// A null name creates the configured DatabaseName. Both SQL scripts are looked up in the
		/// folder that holds the executing assembly.
		/// </summary>
		public override bool CreateDatabase( string databaseName )
		{
			bool    created = false;
			string  createDB;

			if( databaseName == null )
				createDB = DatabaseName;
			else
				createDB = databaseName;

			System.IO.FileInfo	config;
			config = new System.IO.FileInfo( System.Reflection.Assembly.GetExecutingAssembly().Location );
			String      dbCreationSriptName = config.DirectoryName + "\\" + Database.Table_SP_Script_FileName;
			String      createDataScript    = config.DirectoryName + "\\" + Database.Data_SP_Script_FileName;

			try
			{
				if( CreateADatabase( createDB, dbCreationSriptName, createDataScript, LORRITOR.Sitekeeper.SKDefs.Version.VersionString ) == true )
				{
					created = true;

					// save the registry key
					SKDBSettings	DBSetting;
					DBSetting = new SKDBSettings( LogonUserName, true );
					string  ServerName;
					string  DatabaseName;
					string  UserName;
					string  Password;
					bool    WindowsAuthentication;            
					if( DBSetting.Load( out ServerName, out DatabaseName, out UserName, out Password, out WindowsAuthentication, null ) )
					{
						if( DBSetting.Save( this.ServerName, createDB, this.UserName, this.Password, this.WindowsAuthentication, null ) )
						{
							uint          ret = 0;
							SKDB.CreateNewUser( LogonUserName, out ret );
						}

						DBSetting.Save( ServerName, DatabaseName, UserName, Password, WindowsAuthentication, null );
					}

					// write to event log
					System.Diagnostics.EventLog     MyEventLog = new System.Diagnostics.EventLog();
					MyEventLog.Source = "Sitekeeper";
					MyEventLog.WriteEntry( "Database " + createDB + " is created" );
				}
			}
			catch( SqlException e )
			{
				// Only the first SQL error of the collection goes into the message.
				string friendlyError;
				friendlyError = "Database creation failed.\r\n";
				friendlyError += "\r\n";
				friendlyError += "Detailed eror information from SQL server:\r\n";
				friendlyError += e.Errors[0].ToString();

				throw new SKException( SKException.Error.ErrorFailCreateDB, friendlyError );
			}

			return created;
		}
		
		/// <summary>
		/// Defaults are assigned first, so any value Load does not overwrite keeps them. A failing
		/// Load leaves the object usable with those defaults.
		/// </summary>
		private void _Init( string configName )
		{
			ServerName         = "localhost"; 
			DatabaseName       = "SKDatabase";
			UserName           = "sa";
			Password           = "";
			_DatabaseID        = null;

			try
			{
				Load( configName, null );
			}
			catch( SKException e )
			{
				e.ToString();
			}
		}

		/// <summary>
		/// Connects without naming a database and reads through a three-part name, with ] doubled
		/// inside the brackets. Only the first row counts. The result is 0 when the database or its
		/// Config table is missing, or when the table is empty. Only SqlException is caught, so a
		/// DBVersion that is not an int throws from the cast.
		/// </summary>
		private int _GetSKDBVersion( string dbName )
		{
			int   dbVersion = 0;

			SqlConnection   con;
			con = new SqlConnection();
			try
			{
				con.ConnectionString = GetConnectionString( null );  
				con.Open();
				SqlCommand   cmd;
				cmd = con.CreateCommand();
				cmd.CommandText   = "SELECT DBVersion FROM [" + ( dbName ?? "" ).Replace( "]", "]]" ) + "].dbo.Config";

				SqlDataReader   r;
				r = cmd.ExecuteReader();
				if( r.Read() )
				{
					dbVersion = (int)(r["DBVersion"]);
				}
			}
			catch( SqlException e )
			{
				e.ToString();
			}

			con.Close();
			return dbVersion;
		}

		/// <summary>
		/// Exactly five version constants are accepted; any other value, including 0, is rejected
		/// unless it equals one of them.
		/// </summary>
		private bool _IsSupportedDBVersion( int dbVersion )
		{
			bool		supported = false;

			if( ( Database.SKDBVer_1_5 == dbVersion)  || ( Database.SKDBVer_1_6 == dbVersion )  || ( Database.SKDBVer_2_0 == dbVersion )  || ( Database.SKDBVer_2_01 == dbVersion )
					|| ( Database.SKDBVer_Current == dbVersion ) )
			{
				supported = true;
			}

			return supported;
		}
	}

	/// <summary>
	/// Server, user and database all start empty. Together these three decide whether the main
	/// settings count as loaded.
	/// </summary>
	public class SKDBSettings : MarshalByRefObject
	{
		private string     _serverName;
		private string     _userName;
		private string     _password;
		private string     _databaseName;
		private string     _logonUserName;
		private bool       _usingWindowsAuthentication = false;
        private bool       _useDefaultDBKey = true;
		/// <summary>
		/// Seconds; used in every connection string this class builds.
		/// </summary>
		private int        _connectionTimeout = 15;

		/// <summary>
		/// UseDefaultDBRegKey picks the storage key: the default config name when true, the logon
		/// user name when false.
		/// </summary>
		public SKDBSettings( string logonUserName, bool UseDefaultDBRegKey ) : base()
		{
            _serverName = "";
            _databaseName = "";
            _userName = "";
            _password = "";
            _usingWindowsAuthentication = false;

			_logonUserName = logonUserName;
            _useDefaultDBKey = UseDefaultDBRegKey;
		}

		/// <summary>
		/// Ends in the same state as the first constructor with UseDefaultDBRegKey true.
		/// </summary>
		public SKDBSettings( string logonUserName, string configName ) : base()
		{
            _serverName = "";
            _databaseName = "";
            _userName = "";
            _password = "";
            _usingWindowsAuthentication = false;

			_logonUserName = logonUserName;
            _useDefaultDBKey = true;
		}

		/// <summary>
		/// Reads only when server, user and database are all empty, and returns false otherwise. A
		/// second call after a successful load therefore returns false and keeps the cached values.
		/// It succeeds only when SKDB.GetDatabaseSettings returns 0.
		/// </summary>
		public bool LoadFromRegistry()
		{
			bool    ret = false;
			if( ( "" == _serverName ) && ( "" == _userName ) && ( "" == _databaseName ) )
			{
				string          server;
				string          database;
				string          user;
				string          password;
				bool            windowsAuthentication;
                string         configName;
            
                configName  = _useDefaultDBKey ? Database.DefaultDBConfigName : _logonUserName;

				if( 0 == SKDB.GetDatabaseSettings( out server, out database, out user, out password, out windowsAuthentication, configName ) )
				{
					_serverName = server;
					_databaseName = database;
					_userName = user;
					_password = password;
					_usingWindowsAuthentication = windowsAuthentication;
					ret = true;
				}
			}

			return ret;
		}

		/// <summary>
		/// Outputs are reset first. A null or empty configName returns the cached main values and
		/// true, even when nothing was loaded. Any other name needs loaded main settings and is
		/// looked up in MultiDBList. A missing row still returns true with empty outputs, and
		/// without loaded settings the result is false.
		/// </summary>
		public bool Load( out string SQLServerName, out string databaseName, out string userName, out string password, out bool windowsAuthentication, string configName )
		{
			bool    loadDone    = false;
			// A cached set with an empty user name, for example, counts as not loaded.
			// LoadFromRegistry will not reload it either, because not all three values are empty.
			bool    loaded      = ( "" != _serverName ) && ( "" != _userName ) && ( "" != _databaseName );

			SQLServerName           = "";
			databaseName            = "";
			userName                = "";
			password                = "";
			windowsAuthentication   = false;

			if( !loaded )
				loaded      = LoadFromRegistry();

			if(( null == configName ) || ( "" == configName ) )
			{
				// if we need the main database
				SQLServerName           = _serverName;
				databaseName            = _databaseName;
				userName                = _userName;
				password                = _password;
				windowsAuthentication   = _usingWindowsAuthentication;
				loadDone = true;
			}
			else 
			{
				if( loaded )
				{
					SqlConnection   con;
					con = new SqlConnection();
					try
					{
						// Named configurations are read with the main credentials from the main
						// database.
						con.ConnectionString = GetConnectionString( _databaseName ); 
						con.Open();
                            
						SqlCommand   cmd;
						cmd = con.CreateCommand();
						cmd.CommandText = "SELECT * FROM MultiDBList WHERE Name = @Name";
						cmd.Parameters.AddWithValue( "@Name", configName );
						SqlDataReader   r;
						r = cmd.ExecuteReader();
						if( r.Read() )
						{
							SQLServerName            = (String) r["ServerName"];
							databaseName             = (String) r["DatabaseName"];
							userName                 = (String) r["UserName"];
							string pwd               = (String) r["Password"];
							windowsAuthentication    = (bool) r["WinSQLAuthentication"];
							// Stored passwords are encrypted per logon user; Save encrypts with
							// the same name.
							pwd                      = SKDB.DecryptPasswordStr( _logonUserName, pwd );
							password                 = pwd;
						}
						r.Close();
						loadDone = true;
					}
					catch( SqlException e )
					{
						// Closed before the wrapped exception leaves, since the normal close below
						// is skipped.
						con.Close();

						string      errMsg;
						errMsg = e.ToString();
						throw new SKException( SKException.Error.ErrorUnableLoadFromRegistry, errMsg );
					}

					con.Close();
				}
			}

			return loadDone;
		}

		public int ConnectionTimeout
		{
			get
			{
				return _connectionTimeout;
			}
			set
			{
				_connectionTimeout = value;
			}
		}

		/// <summary>
		/// A null or empty configName writes the main settings through SKDB, and a nonzero status
		/// throws. Otherwise it inserts or updates the MultiDBList row with that name in the main
		/// database, owned by the logon user's ID.
		/// </summary>
		public bool Save( string SQLServerName, string databaseName, string userName, string password, bool windowsAuthentication, string configName )
		{
			bool    saveDone = false;
			if(( null == configName ) || ( "" == configName) )
			{
                string      configNameVal   = _useDefaultDBKey ? Database.DefaultDBConfigName : _logonUserName;
				if( SKDB.SetDatabaseSettings( SQLServerName, databaseName, userName, password, windowsAuthentication, configNameVal ) != 0 )
				{
					throw new SKException( SKException.Error.ErrorUpdateRegistry );
				}
				else
				{
					saveDone    = true;
				}
			}
			else
			{
				// The main settings must be available, because the row lives in the main database.
				if( (( "" == _serverName ) && ( "" == _userName ) && ( "" == _databaseName ) ) && ( !LoadFromRegistry() ) )
				{
					throw new SKException( SKException.Error.ErrorDBSettingsNotLoaded );
				}

				SqlConnection   con;
				con = new SqlConnection();

				try
				{
					con.ConnectionString = GetConnectionString( _databaseName ); 
					con.Open();

					// A result of -1 means no user matches the logon name; that branch throws
					// ErrorUnableSaveToRegistry.
					int     userID = SKDB.GetUserIDFromLogonName( _logonUserName );
					if( -1 != userID )
					{
						String  encryptedPwd = password;
						encryptedPwd = SKDB.EncryptPasswordStr( _logonUserName, encryptedPwd );

						SqlCommand   cmd;
						cmd = con.CreateCommand();
						cmd.CommandText = "SELECT * FROM MultiDBList WHERE Name = @Name";
						cmd.Parameters.AddWithValue( "@Name", configName );
						SqlDataReader   r;
						r = cmd.ExecuteReader();

						// Only existence matters. The reader is closed before the same command
						// runs again, because a connection allows one open reader here.
						bool    alreadyInDBList = r.HasRows;
						r.Close();

						// These parameters join the @Name already on cmd, so the INSERT and the
						// UPDATE share all of them. The ?? "" keeps each value supplied, since a
						// null Value would leave its parameter unset.
						cmd.Parameters.AddWithValue( "@UserID", userID );
						cmd.Parameters.AddWithValue( "@ServerName", SQLServerName ?? "" );
						cmd.Parameters.AddWithValue( "@DatabaseName", databaseName ?? "" );
						cmd.Parameters.AddWithValue( "@UserName", userName ?? "" );
						cmd.Parameters.AddWithValue( "@Password", encryptedPwd ?? "" );
						cmd.Parameters.AddWithValue( "@WinSQLAuthentication", windowsAuthentication ? 1 : 0 );

						if( !alreadyInDBList )
						{
							cmd.CommandText = "INSERT INTO MultiDBList (Name,UserID,ServerName,DatabaseName,UserName,Password,WinSQLAuthentication,Description) VALUES ("
								+ "@Name, @UserID, @ServerName, @DatabaseName, @UserName, @Password,"
								+ "@WinSQLAuthentication,'Default')";
						}
						else
						{
							cmd.CommandText = "UPDATE MultiDBList SET UserID=@UserID,ServerName=@ServerName,DatabaseName=@DatabaseName"
								+ ",UserName=@UserName, Password=@Password, WinSQLAuthentication=@WinSQLAuthentication"
								+ ",Description='Default' WHERE Name = @Name";
						}

						cmd.ExecuteNonQuery();
						saveDone = true;
					}
					else
					{
						string      errMsg = "Fail to evaluate UserID in terms of logon user name.";
						saveDone = false;
						throw new SKException( SKException.Error.ErrorUnableSaveToRegistry, errMsg );
					}
				}
				catch( SqlException e )
				{
					con.Close();

					string      errMsg;
					errMsg= e.ToString();
					throw new SKException( SKException.Error.ErrorUnableSaveToRegistry, errMsg );
				}

				con.Close();
			}

			return saveDone;
		}

		/// <summary>
		/// Reloads only if nothing is cached and returns the connection unopened; the caller opens
		/// and closes it.
		/// </summary>
		public SqlConnection     GetSqlConnection()
		{
			SqlConnection   con  = new SqlConnection();

			LoadFromRegistry();
			con.ConnectionString = GetConnectionString( _databaseName ); 

			return con;
		}

		/// <summary>
		/// Throws ErrorDBSettingsNotLoaded when no main settings can be obtained. TrimEnd(null)
		/// strips trailing whitespace, such as padding from a fixed-width column.
		/// </summary>
		public System.Collections.Specialized.StringCollection  GetDBConfigNames()
		{
			System.Collections.Specialized.StringCollection   configNames;
			configNames = new System.Collections.Specialized.StringCollection();
			configNames.Clear();

			if( ( "" == _serverName ) && ( "" == _userName ) && ( "" == _databaseName ) && ( false == LoadFromRegistry() ) )
			{
				throw new SKException( SKException.Error.ErrorDBSettingsNotLoaded );
			}

			SqlConnection   con;
			con = new SqlConnection();
			try
			{
				con.ConnectionString = GetConnectionString( _databaseName ); 
				con.Open();
				SqlCommand   cmd;
				cmd = con.CreateCommand();
				cmd.CommandText = "SELECT Name FROM MultiDBList";
				SqlDataReader   r;
				r = cmd.ExecuteReader();
				while( r.Read() )
				{
					configNames.Add( r.GetString(0).TrimEnd( null ) );
				}
				r.Close();
			}
			catch( SqlException e )
			{
				con.Close();

				string      errMsg;
				errMsg = e.ToString();
				throw new SKException( SKException.Error.ErrorCannotBrowserDB, errMsg );
			}

			con.Close();

			return configNames;
		}
		
		/// <summary>
		/// Uses integrated security or user id and password, and adds a database clause only for a
		/// non-null name. For example, Windows authentication with server localhost, timeout 15 and
		/// database SKDatabase gives "Persist Security Info=False;Connection Timeout=15;Integrated
		/// Security=SSPI;server=localhost; database=SKDatabase".
		/// </summary>
		protected string GetConnectionString( string databaseName )
		{
			string  ConnectionString = "";

			if( _usingWindowsAuthentication )
			{
				ConnectionString   = "Persist Security Info=False;" +
					"Connection Timeout="+ _connectionTimeout.ToString() +";" +
					"Integrated Security=SSPI;" +
					"server=" + _serverName;
			}
			else
			{
				ConnectionString   = "persist security info=False;Connection Timeout=" + _connectionTimeout.ToString() + ";" +
					"user id=" + _userName + "; " +
					"password=" + _password + ";" +
					"server=" + _serverName;
			}

			if( null != databaseName )
				ConnectionString   =    ConnectionString + "; database=" + databaseName;

			return ConnectionString;
		}
	}

	/// <summary>
	/// We keep this interface class for backward compatible.
	/// </summary>
	public class SKHelper : MarshalByRefObject
	{
		/// <summary>
		/// ImportInventory comes from SKDB.dll and the other three from SKHelper.dll.
		/// GetSKInstallPath binds to the GetSourcePath export and writes into a StringBuilder that
		/// the caller sizes.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("SKDB.dll", EntryPoint="ImportInventory")]
		public static extern uint ImportInventory( [System.Runtime.InteropServices.In]  [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder InventoryData );

		[System.Runtime.InteropServices.DllImport("SKHelper.dll", EntryPoint="ImportDBConfig")]
		public static extern uint ImportDBConfig();

		[System.Runtime.InteropServices.DllImport("SKHelper.dll", EntryPoint="CreateKeys")]
		public static extern uint CreateKeys();

		[System.Runtime.InteropServices.DllImport("SKHelper.dll", EntryPoint="GetSourcePath")]
		public static extern uint GetSKInstallPath([ System.Runtime.InteropServices.Out ] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.Text.StringBuilder SKInstallPath );

		public SKHelper(){}

		/// <summary>
		/// Takes the parent of the current directory, keeping its trailing separator, and appends
		/// SKServiceName and SKAgentPathName. For example "C:\Program Files\App\bin" becomes
		/// "C:\Program Files\App\" plus those two names. Nothing happens when that source folder
		/// does not exist.
		/// </summary>
		public void CopyAgentFiles( string DestinationDir )
		{
			string  path = System.IO.Directory.GetCurrentDirectory();
			if( ( '\\' == path[path.Length - 1] ) || ( '/' == path[path.Length - 1] ) )
			{
				path = path.Substring( 0, path.Length - 1 );
			}

			char[] sep = @"\/".ToCharArray();
			int    pos = path.LastIndexOfAny( sep );
			if( -1 != pos )
			{
				if( 0 != pos )
				{
					path = path.Substring( 0, pos + 1 );
				}
			}

			path = path + Config.SKServiceName + "\\" + Misc.SKAgentPathName;
			if( System.IO.Directory.Exists( path ) )
			{
				if( !System.IO.Directory.Exists( DestinationDir ) )
				{
					System.IO.Directory.CreateDirectory( DestinationDir );
				}

				// then copy the agent files from install directory to the designated data directory
				System.IO.DirectoryInfo DIR = new System.IO.DirectoryInfo( path );
				System.IO.FileInfo[]    fileInfos  = DIR.GetFiles();
				for( int i = 0; i < fileInfos.GetLength(0); i ++ )
				{
					// remove the existing file first
					try
					{
						// Each target is deleted first, with errors ignored, because CopyTo does
						// not overwrite. If the delete fails, CopyTo then throws.
						System.IO.FileInfo     aFileInfo = new System.IO.FileInfo( DestinationDir + "\\"  + fileInfos[i].Name );
						aFileInfo.Delete();
					}
					catch
					{
					}
					fileInfos[i].CopyTo( DestinationDir + "\\" + fileInfos[i].Name );
				}
			}
		}

        /// <summary>
        /// The buffer is sized one past the data length; a null string throws at data.Length.
        /// </summary>
        public void ImportDataFile( string data )
        {
            System.Text.StringBuilder	inventory_data = new System.Text.StringBuilder( data.Length + 1 );
            inventory_data.Insert( 0, data );
		    ImportInventory( inventory_data );
        }
    }

	public class PermissionManager : MarshalByRefObject
	{
		private	uint				_featureId;
		private	string				_ownerName;
		private CredentialList      _listCred;

		public PermissionManager( string ownerName, uint featureId ) : base()
		{
			_ownerName  = ownerName;
			_featureId  = featureId;
		}

		/// <summary>
		/// Built on first access and reused afterwards; Save acts only once it exists.
		/// </summary>
		public CredentialList Credentials
		{
			get
			{
				if( _listCred == null )
					_listCred = new CredentialList( _ownerName, _featureId );
				return _listCred;
			}
		}

		public uint ValidateCredential( string domainName, string userName, string password, CredentialType Type )
		{
			return SKDB.VerifyPassword( domainName, userName, password, (uint)Type );
		}

		public uint ValidateShareAccess( string shareName, string fullUserName, string password )
		{
			return SKDB.ValidateShareAccess( shareName, fullUserName, password );
		}

		public System.Collections.Specialized.StringCollection AvailableDomains
		{
			get
			{
				System.Collections.Specialized.StringCollection   DomainList = null;
				return DomainList;
			}
		}

		/// <summary>
		/// Resets the shared enumerator and stops at the first credential without permissions set,
		/// so the position is left mid-list. An empty list gives false.
		/// </summary>
		public bool NeedUpdatePermission()
		{
			bool			bRet	= false;
			Credentials.Reset();
			while( Credentials.MoveNext() )
			{
				Credential  cred    = (Credential) Credentials.Current;
				// if one of credential entry has not set either:
				// 1. a share we can access from UCC process
				// 2. no local machine account we can have permission to create
				// then we need to update the permission.
				if( !cred.HasPermissionSet() )
				{
					bRet = true;
					break;
				}
			}

			return bRet;
		}

		/// <summary>
		/// Writes every loaded credential and does nothing if Credentials was never read.
		/// </summary>
		public void Save()
		{
			if( _listCred != null )
			{
				_listCred.Reset();
				while( _listCred.MoveNext() )
				{
					Credential cred = (Credential) _listCred.Current;
					cred.Save();
				}
			}
		}
	}

	/// <summary>
	/// Every Credential is loaded when the list is built, keyed by its trimmed domain name. The
	/// enumerator is created once afterwards and shared by all callers. A duplicate domain makes
	/// Add throw ArgumentException, which is not caught here.
	/// </summary>
	public class CredentialList : MarshalByRefObject, System.Collections.IEnumerator
	{
		private System.Collections.Specialized.HybridDictionary   _credList;
		private System.Collections.IDictionaryEnumerator           _enumDict;

		public CredentialList( string ownerName, uint Featureid )
		{
			SqlConnection     connection = null;
			SqlDataReader     r = null;
			try
			{
				// A null second argument selects the (string, string) constructor, which reads the
				// default key.
				SKDBSettings    setting = new SKDBSettings( ownerName, null );
				_credList = new System.Collections.Specialized.HybridDictionary();
						
				connection	= setting.GetSqlConnection();
				SqlCommand      select  = new SqlCommand( "procGroupDomainsSelect", connection );
				select.CommandType		= CommandType.StoredProcedure;
				SqlParameter    AppId   = select.Parameters.Add( "@id", System.Data.SqlDbType.Int );
				AppId.Value				= (int)0;
				SqlParameter	featureId		= select.Parameters.Add( "@feature", System.Data.SqlDbType.SmallInt );
				featureId.Value					= Featureid;
				connection.Open();
				r   = select.ExecuteReader();
				while( r.Read() )
				{
					string  domain  = r.GetString( 0 );
					domain	        = domain.Trim();
					Credential  c   = new Credential( ownerName, domain );
					c.Load();
					_credList.Add( domain, c );
				}

				_enumDict = _credList.GetEnumerator();
			}
			catch( SqlException )
			{
				// SQL errors become ErrorCannotLogonToDB without their detail. The finally block
				// closes the reader and the connection on every path.
				throw new SKException( SKException.Error.ErrorCannotLogonToDB );
			}
			finally
			{
				if( r != null )
					r.Close();
				if( connection != null )
					connection.Close();
			}
		}

		/// <summary>
		/// An unknown domain name yields null.
		/// </summary>
		public Credential this[string name]
		{
			get
			{
				return (Credential) _credList[name];
			}
		}

		#region IEnumerator Members

		/// <summary>
		/// Holds the Credential at the current position; reading it before MoveNext or after the
		/// end throws.
		/// </summary>
		public object Current
		{
			get
			{
				return _enumDict.Value;
			}
		}

		public bool MoveNext()
		{
			return _enumDict.MoveNext();
		}

		public void Reset()
		{
			_enumDict.Reset();
		}

		#endregion
	}
}
