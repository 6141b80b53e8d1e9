/*
 * Holds one software record for an owner and configuration and moves it between memory and two SQL
 * tables, Software and SoftwareEx, which share SoftwareID. Each property setter stores a value and
 * raises a matching _has flag. Save then opens a connection and, while the ID is still
 * NEW_SOFTWARE_ID, inserts through procSoftwareInsert; otherwise it updates only the flagged
 * Software columns. It finally updates the flagged SoftwareEx columns under the now known ID. For
 * a saved record, the reboot and display name setters first read the stored flags, so bit changes
 * keep the other stored bits.
 */
using System;
using LORRITOR.Sitekeeper.Share;
using System.Data.SqlClient;
using System.Net;


namespace LORRITOR.Sitekeeper.ManagedInterface
{
	/// <summary>
	/// Derives from MarshalByRefObject, so callers in another application domain work through a
	/// proxy to this one instance rather than a copy.
	/// </summary>
	public class SoftwareInstallInfo : MarshalByRefObject
	{
	
		/// <summary>
		/// Marks an object with no stored row yet: Save inserts instead of updating while
		/// _softwareId equals it, and InsertSoftwareInfo sends it as the starting value of the
		/// output ID parameter.
		/// </summary>
		public const int NEW_SOFTWARE_ID = -1;
		private int _softwareId = NEW_SOFTWARE_ID;
		private string _ownerName;
		private string _updateURL = "";
		private string _installEXEName = "";
		private string _uninstallEXEName ="";
		private string _installCmdLine = "";
		private string _uninstallCmdLine = "";
		private int _logonTimeout = 0;
		private string _scriptPath = "";
		private string _sharePath = "";
		private string _userName = "";
		private string _domainName = "";
		private string _configName;

			//can resueby changing the Id to NEW_SOFTWARE_ID

		private string _publisherName = null;
		private string _displayName = null;
		private string _productName = null;
		private string _versionString = null;
		/// <summary>
		/// Bit set of SKDefs.SK_SW_FLAG values; it reaches Software.flags through an update only
		/// when _hasFlagsSet is true.
		/// </summary>
		private int _flags = 0;
		/// <summary>
		/// 1 when hidden, 0 otherwise, as set by Hide; written by an update only when
		/// _hasExclusionState is true.
		/// </summary>
		private int _exclusionState = 0;

		/// <summary>
		/// Each _has field records that the matching setter ran, even with an empty or null value;
		/// the update string and parameter builders include a column only when its flag is true, so
		/// untouched columns keep their stored values.
		/// </summary>
		private bool _hasUdpateUrl = false;
		private bool _hasInstallExeName = false;	
		private bool _hasUninstallEXEName = false;
		private bool _hasInstallCmdLine = false;
		private bool _hasUninstallCmdLine = false;
		private bool _hasLogonTimeout = false;
		private bool _hasScriptPath = false;
		private bool _hasSharePath = false;
		private bool _hasUserName = false;
		private bool _hasDomainName = false;
		private bool _hasFlagsSet = false;
		private bool _hasDisplayName = false;
		/// <summary>
		/// True once LoadFlags has read the stored flags, so later flag setters do not query again.
		/// </summary>
		private bool _hasFlagsLoaded = false;
		private bool _hasExclusionState = false;
		private bool _hasPublisherName = false;
		private bool _hasVersionString = false;
		private bool _hasProductName = false;

		/// <summary>
		/// Keeps only the owner and configuration that SKDBSettings needs for every connection; no
		/// database work happens here, and the ID stays NEW_SOFTWARE_ID until SoftwareID is set or
		/// Save inserts.
		/// </summary>
		public SoftwareInstallInfo(string ownerName, string configName)
		{
			_ownerName = ownerName;
			_configName = configName;
		}

		public int SoftwareID
		{
			set
			{
				_softwareId = value;
			}
			get
			{
				return _softwareId;
			}
		}

		public string UpdateURL
		{
			set
			{
				_updateURL = value;
				_hasUdpateUrl = true;
			}
			get
			{
				return _updateURL;
			}
		}

		public string InstallEXEName
		{
			set 
			{
				_installEXEName = value;
				_hasInstallExeName = true;
			}
			get
			{
				return _installEXEName;
			}
		}

		public string UninstallEXEName
		{
			set
			{
				_uninstallEXEName = value;
				_hasUninstallEXEName = true;
			}
			get
			{
				return _uninstallEXEName;
			}
		}
	

		public string InstallCmdLine
		{
			set
			{
				_installCmdLine = value;
				_hasInstallCmdLine = true;
			}
			get
			{
				return _installCmdLine;
			}
		}

		public string UninstallCmdLine
		{
			set
			{
				_uninstallCmdLine = value;
				_hasUninstallCmdLine = true;
			}
			get
			{
				return _uninstallCmdLine;
			}
		}

		public int LogonTimeout
		{
			set
			{
				_logonTimeout = value;
				_hasLogonTimeout = true;
			}
			get
			{
				return _logonTimeout;
			}

		}

		public string ScriptPath
		{
			set
			{
				_scriptPath = value;
				_hasScriptPath = true;
			}
			get
			{
				return _scriptPath;
			}
		}

		public bool InstallRebootRequired
		{
			set
			{
				// For a saved record, bring in the stored flags before changing one bit; otherwise
				// _flags would start at 0 and Save would write back a value with every other
				// stored bit cleared. Example: a stored UNINSTALL_REBOOT_REQUIRED stays set when
				// only InstallRebootRequired is set to true.
				if( _softwareId != NEW_SOFTWARE_ID && !_hasFlagsLoaded)
				{
					LoadFlags();
				}
				_hasFlagsSet = true;
				// True ORs the bit in and false ANDs with its complement, so the other bits are
				// left as they are.
				_flags = value ? (_flags |  ((int) SKDefs.SK_SW_FLAG.INSTALL_REBOOT_REQUIRED) ) : ( _flags & (~ ((int) SKDefs.SK_SW_FLAG.INSTALL_REBOOT_REQUIRED )) );
			}
			get
			{
				
				// Reads only the in-memory _flags, so for a saved record it matches the database
				// only after Load or a flag setter has filled them.
				return  0 != ( _flags & ((int) SKDefs.SK_SW_FLAG.INSTALL_REBOOT_REQUIRED));
				
			}
		}

		public bool UninstallRebootRequired
		{
			
			set
			{
				if( _softwareId != NEW_SOFTWARE_ID && !_hasFlagsLoaded)
				{
					LoadFlags();
				}

				_hasFlagsSet = true;
				_flags = value ? (_flags | ((int) SKDefs.SK_SW_FLAG.UNINSTALL_REBOOT_REQUIRED)) : (_flags &  (~ ((int) SKDefs.SK_SW_FLAG.UNINSTALL_REBOOT_REQUIRED)));
			}
			get
			{
				return 0 != ( _flags & ((int) SKDefs.SK_SW_FLAG.UNINSTALL_REBOOT_REQUIRED));
				
			}
		}

		public string SharePath
		{
			set
			{
				_sharePath = value;
				_hasSharePath = true;
			}
			get
			{
				string ret = "";
				// A non-empty explicit path wins. When it is null or empty and the ID is the agent
				// product ID, a path on this host is built instead. Otherwise the result is an
				// empty string, never null.
				if(_sharePath != null && _sharePath != "")
				{
					ret = _sharePath;
				}
				else if (_softwareId == ((int) SKDefs.ProductId.AgentSoftwareId))
				{
					ret = GetSkAgentSharePath();
				}
				return ret;
			}
		}

		public string GetSkAgentSharePath()
		{
			string sharePath = "";
			try
			{
			
				// Builds a UNC path from the local host name, so host BUILD01 gives
				// \\BUILD01\SKAgent; if GetHostName throws, the empty string is returned.
				string hostName = Dns.GetHostName(); 
				sharePath = "\\\\" + hostName + "\\SKAgent";

			}
			catch
			{

			}

			return sharePath;
		}

		public string UserName
		{
			set
			{
				_userName = value;
				_hasUserName = true;
			}
			get
			{
				return _userName;
			}
		}

		public string PublisherName
		{
			set
			{
				_publisherName = value;
				_hasPublisherName = true;
			}
			get
			{
				return _publisherName;
			}
		}

		public string DisplayName
		{
			set
			{
				// Same flag preload as the reboot setters, because this setter also changes
				// _flags.
				if(_softwareId != NEW_SOFTWARE_ID && !_hasFlagsLoaded)
				{
					LoadFlags();
				}
				_hasFlagsSet = true;
				// Marks the name as changed by the user; RestoreProductName clears this bit again.
				_flags |= ((int) SKDefs.SK_SW_FLAG.MODIFIED_DISPLAY_NAME);
				
				_hasDisplayName = true;
				_displayName = value;
			}
			get
			{
				return _displayName;
			}
		}


		public string ProductName
		{
			set
			{
				_hasProductName = true;
				_productName = value;
			}
			get
			{
				return _productName;
			}
		}
		public string VersionString
		{
			set
			{
				_versionString = value;
				_hasVersionString = true;
			}
			get
			{
				return _versionString;
			}
		}

		public string DomainName
		{
			set
			{
				_domainName = value;
				_hasDomainName = true;
			}
			get
			{
				return _domainName;
			}
		}

		/// <summary>
		/// There is no getter. The value reaches the database only through UpdateSoftwareInfo,
		/// because the insert always sends an exclusion state of 0.
		/// </summary>
		public bool Hide
		{
			set
			{
				_hasExclusionState = true;
				_exclusionState = value ? 1 : 0;
			}
		}

		/// <summary>
		/// Resets the display name to the stored ProductName and clears MODIFIED_DISPLAY_NAME; an
		/// unsaved record is left unchanged because there is no row to read.
		/// </summary>
		public void RestoreProductName()
		{
			if(_softwareId == NEW_SOFTWARE_ID)
				return;

			// GetProductName gives an empty string on a SqlException and null when no row matches;
			// a null name is then left out of the Software update.
			_displayName = GetProductName();
			_hasFlagsSet = true;
			_hasDisplayName = true;
			// Only this bit is cleared in memory, but Save writes the whole _flags value, so the
			// other bits should already hold the stored ones from Load or a flag setter.
			_flags &= ~((int) SKDefs.SK_SW_FLAG.MODIFIED_DISPLAY_NAME);
			
		}

		public void Save()
		{

			SqlConnection cnDb = null;
					
			try
			{
				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				// A new record needs PublisherName, ProductName and VersionString, or
				// InsertSoftwareInfo throws. The returned ID replaces NEW_SOFTWARE_ID, so the
				// SoftwareEx update below and later saves target the new row.
				if(_softwareId == NEW_SOFTWARE_ID)
				{
					_softwareId = InsertSoftwareInfo(cnDb, null);
				}
				else
				{
					UpdateSoftwareInfo(cnDb, null);
				}

				// Runs for new and existing records alike; an empty string means no SoftwareEx
				// property was set, and the statement is skipped.
				string SWExUpdateString = GetSWExUpdateString();
				if(SWExUpdateString.Length > 0)
				{
					string sqlQuery = "UPDATE SoftwareEx SET " + SWExUpdateString + " WHERE SoftwareID = " + _softwareId.ToString();
					SqlCommand cmd = new SqlCommand(sqlQuery, cnDb);
					AddSWExUpdateParameters(cmd);
					cmd.ExecuteNonQuery();
				}
			}
			catch(SqlException ex)
			{
				// SQL errors are wrapped as SKException with E_DB_FAILED; an SKException from
				// InsertSoftwareInfo is not a SqlException and passes through unchanged.
				string exceptionMsg=ex.ToString();
				throw new SKException(SKException.Error.E_DB_FAILED, exceptionMsg );
			}
			finally
			{
				if(cnDb != null)
				{
					cnDb.Close();
				}
			}

		}

		private int InsertSoftwareInfo(SqlConnection cnDb, SqlTransaction trans)
		{
			// Only null is rejected here; an empty string passes this check.
			if(_publisherName == null || _productName == null || _versionString == null)
				throw new SKException("One of the required field name is empty");

			SqlCommand cmd = new SqlCommand("procSoftwareInsert", cnDb);

			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			  
			Guid myGuid = System.Guid.NewGuid();

			// Declared InputOutput so the procedure can hand back the new ID through the same
			// parameter.
			SqlParameter softwareIdOut =  cmd.Parameters.Add(new SqlParameter("@softwareID",
				System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.InputOutput, false, 
				((System.Byte)(0)), ((System.Byte)(0)), "SoftwareID", System.Data.DataRowVersion.Default, null));

			SqlParameter productId = cmd.Parameters.Add("@productID", System.Data.SqlDbType.NVarChar,42);
			SqlParameter publisher = cmd.Parameters.Add("@publisher", System.Data.SqlDbType.NVarChar, 256);
			SqlParameter displayName = cmd.Parameters.Add("@displayName", System.Data.SqlDbType.NVarChar, 256);
			SqlParameter productName = cmd.Parameters.Add("@productName", System.Data.SqlDbType.NVarChar, 256);
			SqlParameter versionString = cmd.Parameters.Add("@versionString", System.Data.SqlDbType.NVarChar, 256);
			SqlParameter buildNumber = cmd.Parameters.Add("@buildNumber", System.Data.SqlDbType.Int, 0);
			SqlParameter majorVersion = cmd.Parameters.Add("@majorVersion", System.Data.SqlDbType.Int,0);
			SqlParameter minorVersion = cmd.Parameters.Add("@minorVersion", System.Data.SqlDbType.Int,0);	
			SqlParameter licenseUsage = cmd.Parameters.Add("@licenseUsage", System.Data.SqlDbType.Int, 0);
			SqlParameter exclusionState = cmd.Parameters.Add("@exclusionState", System.Data.SqlDbType.Int, 0);
			SqlParameter flags = cmd.Parameters.Add("@flags", System.Data.SqlDbType.Int, 0);


			softwareIdOut.Value = NEW_SOFTWARE_ID;
			// A fresh GUID wrapped in braces, so every insert gets a distinct product ID.
			productId.Value = "{" + myGuid.ToString() + "}";
			publisher.Value = _publisherName;
			// Both the display name and product name columns take _productName, so a DisplayName
			// set before the first save is not sent.
			displayName.Value = _productName;
			productName.Value = _productName;
			versionString.Value = _versionString;
			buildNumber.Value = 0;
			majorVersion.Value = 0;
			minorVersion.Value = 0;
			licenseUsage.Value = 0;
			// Build and version numbers, license usage and exclusion state all start at 0,
			// whatever Hide was set to.
			exclusionState.Value = 0;
			// Stores the in-memory bits plus DELETABLE and UPDATEABLE. For example,
			// InstallRebootRequired set to true yields INSTALL_REBOOT_REQUIRED | DELETABLE |
			// UPDATEABLE.
			flags.Value =  _flags | ((int)SKDefs.SK_SW_FLAG.DELETABLE )|
			              ((int)SKDefs.SK_SW_FLAG.UPDATEABLE)  ;
			
			cmd.ExecuteNonQuery();

			// The output value is filled only by ExecuteNonQuery; the cast expects the procedure
			// to set an integer.
			return (int) softwareIdOut.Value;

		}


		private string GetSWExUpdateString()
		{

			string updateString = "";
			
			if(_hasUdpateUrl)
			   updateString += " UpdateURL = @updateURL ";
			if(_hasInstallExeName)
			{
				if(updateString.Length > 0)
				  updateString += ", ";
				updateString += " InstallEXEName = @installEXEName ";
			}
			if(_hasUninstallEXEName)
			{
			  if(updateString.Length > 0)
				  updateString += ", ";
			  // This placeholder name must stay identical to the one in AddSWExUpdateParameters,
			  // since parameters are matched by exact name.
			  updateString += " UninstallEXEName = @uninstallEXENam ";
			}
			if(_hasInstallCmdLine)
			{
				if(updateString.Length > 0)
				 updateString += ", ";
			   updateString += " InstallCmdLine= @installCmdLine ";
			}
			if(_hasUninstallCmdLine)
			{
			  if(updateString.Length > 0)
				  updateString += ", ";
			  updateString += " UninstallCmdLine = @uninstallCmdLine ";
			}
			if(_hasLogonTimeout)
			{
			   if(updateString.Length > 0)
				   updateString += ", ";
			   updateString += " LogonTimeout = @logonTimeout ";
			}
			if(_hasScriptPath)
			{
			  if(updateString.Length > 0)
				  updateString += ", ";
			  updateString += " ScriptPath = @scriptPath ";
			}
			if(_hasSharePath)
			{
			   if(updateString.Length > 0)
				   updateString += ", ";
			   updateString += " SharePath = @sharePath ";
			}
			if(_hasUserName)
			{
			  if(updateString.Length > 0)
				  updateString += ", ";
			  updateString += " UserName = @userName ";
			}
			if(_hasDomainName)
			{
			  if(updateString.Length > 0)
				  updateString += ", ";
			  updateString += " DomainName = @domainName ";
			}

			return updateString;
		}

		
		/// <summary>
		/// Same pattern for the Software table, except the four text columns also need a non-null
		/// value; flags and exclusion state depend on their _has flag alone.
		/// </summary>
		private string GetSWUpdateString()
		{

			string updateString = "";

			if(_hasDisplayName && _displayName != null)
				updateString += " DisplayName = @displayname ";
			if(_hasProductName && _productName != null)
			{
			   if(updateString.Length > 0)
				 updateString += ", ";
			   updateString += " ProductName = @productName ";
			}
			if(_hasPublisherName && _publisherName != null)
			{
			   if(updateString.Length > 0)
				  updateString += ", ";
			   updateString += " Publisher = @publisherName ";
			}
			if(_hasVersionString && _versionString != null)
			{
			    if(updateString.Length > 0)
				  updateString += ", ";
			    // This clause has no trailing space, but any following clause starts with a comma,
			    // so the statement still parses.
			    updateString += " VersionString = @versionString";
			}
			if(_hasFlagsSet)
			{
			  if(updateString.Length > 0)
				  updateString += ", ";
			  updateString += " flags = @flags ";
			}
			if(_hasExclusionState )
			{
				if(updateString.Length > 0)
					updateString += ", ";
				updateString +=" ExclusionState = @exclusionState ";
			}

			return updateString;
		}


		/// <summary>
		/// Adds exactly the parameters whose placeholders GetSWExUpdateString emitted; the two
		/// methods test the same flags and must change together, since a placeholder without a
		/// parameter makes the command fail.
		/// </summary>
		private void AddSWExUpdateParameters(SqlCommand cmd)
		{

			if(_hasUdpateUrl)
			 AddParameter(cmd, "@updateURL", System.Data.SqlDbType.NVarChar,  512, _updateURL);
			if(_hasInstallExeName)
			  AddParameter(cmd, "@installEXEName", System.Data.SqlDbType.NVarChar, 256, _installEXEName);
			if(_hasUninstallEXEName)
			 AddParameter(cmd, "@uninstallEXENam", System.Data.SqlDbType.NVarChar, 256, _uninstallEXEName);
			if(_hasInstallCmdLine)
			 AddParameter(cmd, "@installCmdLine", System.Data.SqlDbType.NVarChar, 256, _installCmdLine);
			if(_hasUninstallCmdLine)
			 AddParameter(cmd, "@uninstallCmdLine", System.Data.SqlDbType.NVarChar, 256, _uninstallCmdLine);
			if(_hasLogonTimeout)
			  AddParameter(cmd, "@logonTimeout", System.Data.SqlDbType.Int, 0, _logonTimeout);
			if(_hasScriptPath)
			  AddParameter(cmd, "@scriptPath", System.Data.SqlDbType.NVarChar, 512, _scriptPath);
			if(_hasSharePath)
			 AddParameter(cmd, "@sharePath", System.Data.SqlDbType.NVarChar, 512, _sharePath);
			if(_hasUserName)
			 AddParameter(cmd, "@userName", System.Data.SqlDbType.NVarChar, 512, _userName);
			if(_hasDomainName)
			 AddParameter(cmd, "@domainName", System.Data.SqlDbType.NVarChar, 512, _domainName);
								
		}

		/// <summary>
		/// Mirrors GetSWUpdateString condition for condition, including the non-null checks, so
		/// every emitted placeholder has a value.
		/// </summary>
		private void AddSWUpdateParameters(SqlCommand cmd)
		{

			if(_hasDisplayName && _displayName != null)
			  AddParameter(cmd, "@displayname", System.Data.SqlDbType.NVarChar, 256, _displayName);
			if(_hasProductName && _productName != null)
			 AddParameter(cmd, "@productName", System.Data.SqlDbType.NVarChar, 256, _productName);
			if(_hasPublisherName && _publisherName != null)
			 AddParameter(cmd, "@publisherName", System.Data.SqlDbType.NVarChar, 256, _publisherName);
			if(_hasVersionString && _versionString != null)
			 AddParameter(cmd, "@versionString", System.Data.SqlDbType.NVarChar, 256, _versionString);
			if(_hasFlagsSet)
			 AddParameter(cmd, "@flags", System.Data.SqlDbType.Int, 0, _flags);
			if(_hasExclusionState)
			  AddParameter(cmd, "@exclusionState", System.Data.SqlDbType.Int, 0, _exclusionState);

		}

		/// <summary>
		/// Callers pass a size of 0 for Int parameters, where the type fixes the width.
		/// </summary>
		private void AddParameter(SqlCommand cmd, string param, System.Data.SqlDbType type, int size, object val)
		{
			SqlParameter p = cmd.Parameters.Add(param, type, size);
			p.Value = val;
		}
		

		/// <summary>
		/// Updates only the flagged Software columns of the current ID; with nothing flagged, no
		/// statement runs.
		/// </summary>
		private void UpdateSoftwareInfo(SqlConnection cnDb, SqlTransaction trans)
		{

			string updateString = GetSWUpdateString();
			if(updateString.Length > 0)
			{
				string sqlQuery = "UPDATE Software SET " + updateString + " WHERE SoftwareID = " + _softwareId.ToString();
				SqlCommand cmd = new SqlCommand(sqlQuery, cnDb);
				AddSWUpdateParameters(cmd);
				cmd.ExecuteNonQuery();			
			}
			
		}

		/// <summary>
		/// Queries every time it is read. It counts the owner's credentials whose UserName and
		/// DomainName match this record's SoftwareEx row, and returns true only when the count is
		/// 0.
		/// </summary>
		public bool NeedSharePermission 
		{
			get
			{
				bool needPermissions = true;
				SqlConnection cnDb = null;
					
				try
				{
					SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
					cnDb = dbSettings.GetSqlConnection();
					cnDb.Open();

					string sqlQuery = " select count(*) from" +
						" softwareex sw, credential c, skuser u" +
						" where sw.softwareid = " + _softwareId.ToString() +
						" and u.logonname = @ownerName " +
						" and c.userid = u.userid " +
						" and sw.UserName = c.UserName" +
						" and sw.DomainName = c.DomainName ";

					SqlCommand cmd = new SqlCommand(sqlQuery, cnDb);
					AddParameter(cmd, "@ownerName", System.Data.SqlDbType.NVarChar, 41, _ownerName);

					// count(*) always yields one row, so ExecuteScalar returns an int here.
					int res = (int) cmd.ExecuteScalar();
					needPermissions = res == 0;

				}
				catch(SqlException ex)
				{
					string exceptionMsg=ex.ToString();
					throw new SKException(SKException.Error.E_DB_FAILED, exceptionMsg );
				}
				finally
				{
					if(cnDb != null)
					{
						cnDb.Close();
					}
				}

				return needPermissions;

			}
		}

		/// <summary>
		/// Reads the stored flags into _flags. If a SqlException occurs, _hasFlagsLoaded stays
		/// false and the next flag setter queries again.
		/// </summary>
		private void LoadFlags()
		{
			SqlConnection cnDb = null;
			SqlDataReader reader = null;
			try
			{
				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				string query = "select flags from software where softwareid = " + _softwareId.ToString();
				SqlCommand cmd = new SqlCommand(query, cnDb);
				_flags = (int) cmd.ExecuteScalar();
				_hasFlagsLoaded = true;
			}
			catch(SqlException)
			{

			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
				if(cnDb != null)
				{
					cnDb.Close();
				}

			}
		}

		/// <summary>
		/// Removes the Software row only when its flags contain every MODIFIABLE bit; the test sits
		/// in the DELETE itself, so the check and the removal are one statement.
		/// </summary>
		public void DeleteSoftware()
		{
			SqlConnection cnDb = null;
			SqlDataReader reader = null;
			try
			{
				if(_softwareId == NEW_SOFTWARE_ID)
					throw new SKException (SKException.Error.E_INTERNAL_ERROR , "Deleting software that is not yet saved");

				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				string stmt = "delete from software where softwareid = " + _softwareId.ToString() +
							  " and flags & " + ((int)SKDefs.SK_SW_FLAG.MODIFIABLE)  +
							  " = " + ((int)SKDefs.SK_SW_FLAG.MODIFIABLE);
				SqlCommand cmd = new SqlCommand(stmt, cnDb);
				int count = cmd.ExecuteNonQuery();
				// Zero rows means either no row with this ID or a row without MODIFIABLE; both
				// raise the same SKException, which the SqlException catch below does not wrap.
				if(count == 0)
				{
					throw new SKException (SKException.Error.E_INTERNAL_ERROR , "You are not permitted to delete this software");

				}
			}
			catch(SqlException ex)
			{
				string exceptionMsg=ex.ToString();
				throw new SKException(SKException.Error.E_DB_FAILED, exceptionMsg );
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
				if(cnDb != null)
				{
					cnDb.Close();
				}

			}
		}

		/// <summary>
		/// Reads the stored ProductName over its own connection; the empty starting value is what a
		/// SqlException leaves as the result.
		/// </summary>
		private string GetProductName()
		{
			SqlConnection cnDb = null;
			SqlDataReader reader = null;
			string name = "";
			try
			{
				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				string query = "select ProductName from software where softwareid = " + _softwareId.ToString();
				SqlCommand cmd = new SqlCommand(query, cnDb);
				name = (string) cmd.ExecuteScalar();
				
			}
			catch(SqlException)
			{
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
				if(cnDb != null)
				{
					cnDb.Close();
				}

			}
			return name;
		}
		
		/// <summary>
		/// Fills the fields from the single joined Software and SoftwareEx row of the current ID;
		/// if no row matches or a SqlException occurs, the fields keep their values. It sets no
		/// _has flag, so a later Save writes only what setters change afterwards, and ProductName
		/// is not read.
		/// </summary>
		public void Load()
		{
			SqlConnection cnDb = null;
			SqlDataReader reader = null;
			try
			{
				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				string query = " select InstallExeName, UnInstallExeName, InstallCmdLine, " +
					" UnInstallCmdLine, SharePath, UserName, DomainName, " +
					" UpdateURL, Logontimeout, ScriptPath, " +
					" Publisher, DisplayName, VersionString, Flags, ExclusionState " +
					" from softwareex sx, software s " +
					" where s.softwareid = " + _softwareId.ToString() +
					" and s.softwareid = sx.softwareid";

				SqlCommand cmd = new SqlCommand(query, cnDb);
				reader = cmd.ExecuteReader();
				if(reader.Read())
				{
					// Columns are read by position, so the order of the select list must match
					// indexes 0 to 14.
					_installEXEName = reader.GetString(0);
					_uninstallEXEName = reader.GetString(1);
					_installCmdLine = reader.GetString(2);
					_uninstallCmdLine = reader.GetString(3);
					_sharePath = reader.GetString(4);
					_userName = reader.GetString(5);
					_domainName = reader.GetString(6);
					_updateURL = reader.GetString(7);
					_logonTimeout = reader.GetInt32(8);
					_scriptPath = reader.GetString(9);
					_publisherName = reader.GetString(10);
					_displayName = reader.GetString(11);
					_versionString = reader.GetString(12);
					// Filling _flags here does not set _hasFlagsLoaded, so a later flag setter
					// still reads the flags again.
					_flags = reader.GetInt32(13);
					_exclusionState = reader.GetInt32(14);

				}
			}
			catch(SqlException)
			{
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
				if(cnDb != null)
				{
					cnDb.Close();
				}

			}
		}

		/// <summary>
		/// Renames the software group that the Software row points to through softwaregroupid,
		/// using _displayName; the caller supplies an open connection.
		/// </summary>
		private void UpdateProductName(SqlConnection cnDb, SqlTransaction trans)
		{
			string query = "update softwaregroup set name = @name " + 
				" from software sw,  softwaregroup sg" +
				" where sw.softwareid = " + this._softwareId.ToString() +
				" and sg.softwaregroupid = sw.softwaregroupid ";
			SqlCommand cmd = new SqlCommand(query, cnDb);
			AddParameter(cmd, "@name", System.Data.SqlDbType.NVarChar, 256, _displayName);

			cmd.ExecuteNonQuery();	

		}

	}
}
