/*
 * Wraps the native SKDB.dll for database connection settings, per-user string encryption, user
 * lookup, credential checks and SQL Server discovery. Every helper here that checks a status
 * treats 0 as success and turns failure into an empty string, an empty list or -1. Database
 * settings cross the boundary as a sequential struct of fixed-length strings; SetDatabaseSettings
 * packs separate arguments into it and GetDatabaseSettings unpacks it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices ;

using System.Collections.Specialized;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
	public class SKDB
	{
	
		/// <summary>
		/// The layout must match the native structure: four strings stored inline as 128-character
		/// fixed buffers, then a 32-bit flag, with CharSet.Auto deciding the character width of
		/// those buffers.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public struct MARSHELD_DB_SETTINGS
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
			public string SQLServerName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
			public string DatabaseName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
			public string UserName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
			public string Password;
			public uint WindowsAuthentication;
		} ;


		[DllImport("SKDB.dll", EntryPoint="GetSQLListStr")]
		public static extern uint GetSQLServerListString([Out(), MarshalAs(UnmanagedType.LPWStr)] StringBuilder SKInstallPath, out uint DefaultLength);

		[DllImport("SKDB.dll", EntryPoint="GetLogonUserID")]
		public static extern uint GetUserID(ref int UserID,[MarshalAs(UnmanagedType.LPWStr)] string UserName);


		[DllImport("SKDB.dll", EntryPoint="EncryptStringForUser")]
		public static extern uint EncryptString([Out(), MarshalAs(UnmanagedType.LPWStr)] StringBuilder encriptString, [MarshalAs(UnmanagedType.LPWStr)] string UserName,[MarshalAs(UnmanagedType.LPWStr)] string plainString);
		[DllImport("SKDB.dll", EntryPoint="DecryptStringForUser")]
		public static extern uint DecryptString([Out(), MarshalAs(UnmanagedType.LPWStr)] StringBuilder plainString, [MarshalAs(UnmanagedType.LPWStr)] string UserName,[MarshalAs(UnmanagedType.LPWStr)] string encriptString);


		/// <summary>
		/// Called here only through the GetDatabaseSettings wrapper below, which unpacks the struct
		/// into separate out values.
		/// </summary>
		[DllImport("SKDB.dll", EntryPoint="GetDatabaseSettings")]
		public static extern uint
		_GetDatabaseSettings(
			out SKDB.MARSHELD_DB_SETTINGS dbSesttings, [MarshalAs(UnmanagedType.LPWStr)]string KeyName);


		[DllImport("SKDB.dll", EntryPoint="SetDatabaseSettings")]
		public static extern uint _SetDatabaseSettings(ref SKDB.MARSHELD_DB_SETTINGS dbSesttings,[MarshalAs(UnmanagedType.LPWStr)]string KeyName);



		[DllImport("SKDB.dll")]
		public static extern uint CreateNewUser( [MarshalAs(UnmanagedType.LPWStr)]string UserName, out uint UserID);



		[DllImport("SKDB.dll")]
		public static extern uint AddDomainCredentialForUser( 
			[MarshalAs(UnmanagedType.LPWStr)]string OwnerName,
			[MarshalAs(UnmanagedType.LPWStr)]string DomainName,
			[MarshalAs(UnmanagedType.LPWStr)]string UserName,
			[MarshalAs(UnmanagedType.LPWStr)]string DomainPassword,
			uint flags);



		[DllImport("SKDB.dll")]
		public static extern uint VerifyPassword( 
			[MarshalAs(UnmanagedType.LPWStr)]string DomainName,
			[MarshalAs(UnmanagedType.LPWStr)]string UserName,
			[MarshalAs(UnmanagedType.LPWStr)]string DomainPassword,
			uint flags);





		[DllImport("SKDB.dll")]
		public static extern uint ValidateShareAccess(
			[MarshalAs(UnmanagedType.LPWStr)]string ShareName,	
			[MarshalAs(UnmanagedType.LPWStr)]string UserName, 			
			[MarshalAs(UnmanagedType.LPWStr)]string Password);



		[DllImport("SKDB.dll")]
		public static extern uint GetUserIdFromUserName(         				
			[MarshalAs(UnmanagedType.LPWStr)]string LogonUserName, 
			ref uint UserID);

		

		/// <summary>
		/// Packs the separate values into the struct, maps the bool to 1U or 0U, and returns the
		/// native status code unchanged for the caller to check.
		/// </summary>
		public static uint SetDatabaseSettings(string SQLServerName, 
												string databaseName, 
												string userName, 
												string password, 
												bool windowsAuthentication,
			string keyName)
		{

			MARSHELD_DB_SETTINGS dbSesttings=new MARSHELD_DB_SETTINGS();
			dbSesttings.SQLServerName=SQLServerName;
			dbSesttings.DatabaseName=databaseName;
			dbSesttings.UserName=userName;
			dbSesttings.Password=password;
			dbSesttings.WindowsAuthentication=windowsAuthentication?1U:0U;


			return _SetDatabaseSettings(ref dbSesttings,keyName);
		}



		public static uint GetDatabaseSettings(out string SQLServerName, 
			out string databaseName, 
			out string userName, 
			out string password, 
			out bool windowsAuthentication,
			string keyName)
		{
			// The outputs are preset, so a nonzero status leaves the caller with empty strings and
			// false.
			SQLServerName="";
			databaseName="";
			userName="";
			password="";
			windowsAuthentication=false;


			MARSHELD_DB_SETTINGS sqldbsettings=new MARSHELD_DB_SETTINGS();
			uint retval=_GetDatabaseSettings(out sqldbsettings,keyName);
			if(retval==0)
			{
				SQLServerName=sqldbsettings.SQLServerName.ToString();
				databaseName=sqldbsettings.DatabaseName.ToString();
				userName=sqldbsettings.UserName.ToString();
				password=sqldbsettings.Password.ToString();
				windowsAuthentication=(sqldbsettings.WindowsAuthentication==0)?false:true;
			}
			return retval;
		}


		#region Helper method
		/// <summary>
		/// Returns the parent of the directory that GetSKInstallPath reports, or an empty string if
		/// that call fails or the path has no usable separator.
		/// </summary>
		public static string GetInstallPath()
		{
			string installDir="";

			StringBuilder builder=new StringBuilder(256);
			if((uint)0==LORRITOR.Sitekeeper.ManagedInterface.SKHelper.GetSKInstallPath(builder))
			{
				//C:\SK3.0\server
				string strPath=builder.ToString();
				//filter the last '\'
				if('\\'==strPath[strPath.Length-1] || '/'==strPath[strPath.Length-1])
					strPath=strPath.Substring(0,(strPath.Length -1));

				//-1 mean not found or found in the first char
				char[] splitValue = {'\\','/'};
				// Trace with C:\SK3.0\server\: the trailing backslash is trimmed, the last
				// separator is at index 8, and the result is C:\SK3.0. No separator at all, or one
				// only at index 0, gives an empty string.
				int nPos=strPath.LastIndexOfAny(splitValue);
				if(-1!=nPos && 0!=nPos)
				{
					installDir=strPath.Substring(0,nPos);
				}
			}

			return installDir;
		}

		
		public static string EncryptPasswordStr(string userName, string plainPassword)
		{
			string password="";
			// The capacity is twice the plain length plus 25, plus one, with a floor of 1025: 10
			// characters give 71 and so 1025, and 600 characters give 1251.
			int nLength=((plainPassword.Length+ 25)*2) + 1;
			StringBuilder encryptedPassword=new StringBuilder((nLength>1025)
				?nLength
				:1025);

			// A nonzero status leaves the result empty.
			if(0==EncryptString(encryptedPassword,userName,plainPassword))
				password=encryptedPassword.ToString();

			return password;			
		}

		
		public static string DecryptPasswordStr(string userName, string EncryptedPassword)
		{
			string plainPass="";

			// The output buffer is sized to the length of the encrypted text, and a nonzero status
			// returns an empty string.
			StringBuilder password=new StringBuilder(EncryptedPassword.Length);
			if(0==DecryptString(password,userName,EncryptedPassword))
				plainPass=password.ToString();

			return plainPass;
		}
		
		
		public static int GetUserIDFromLogonName(string userName)
		{
			int iUserID=-1;
			// Any nonzero status gives -1.
			if(0!=GetUserID(ref iUserID,userName))
				return -1;

			return iUserID;
		}


		/// <summary>
		/// Asks SKDB.dll for a delimited list of SQL Server names and splits it into a collection,
		/// which is empty when no attempt succeeds.
		/// </summary>
		public static StringCollection  GetServerList()
		{
			StringCollection sqlServerList=new StringCollection();

			sqlServerList.Clear();

			uint requiredLength=4096u;
			string concatenedSQLServers="";

			StringBuilder szServerList = new StringBuilder((int)requiredLength);
			char[] commaChar={','};
			char[] pARSET_SEPARATOR={'#','$','&'};//please refer to SKDB.h in SK directory

			//GetSqlServerListstring is a function in SKDB.dll
			if(0==GetSQLServerListString(szServerList, out requiredLength))
			{
				concatenedSQLServers=szServerList.ToString();
			}
			else if(4096u<requiredLength)
			{	
				// A failed first call that reports a length above 4096 is retried once, with a
				// buffer of that length plus 3; any other failure leaves the list empty.
				StringBuilder szRemoteNameList_1=new StringBuilder((int)requiredLength+3);
				if(0==GetSQLServerListString(szRemoteNameList_1, out requiredLength))
				{
					concatenedSQLServers=szRemoteNameList_1.ToString();
				}
			}
			///parser the string
			if(0<concatenedSQLServers.Length)	
			{
				int commaFoundPos=-1; //position of the Found char
				int backslashFoundPos=-1;
				
				commaFoundPos=concatenedSQLServers.IndexOfAny(commaChar); //find the first matched char in the passed in 
				//concatenedSQLServers string
				backslashFoundPos=concatenedSQLServers.IndexOfAny(pARSET_SEPARATOR);//find the first matched char in the passed in
				//concatenedSQLServers string
				
				while(commaFoundPos!=-1 || backslashFoundPos!=-1)
				{
					// Commas take precedence: while one remains, the text before it is added even
					// if that text holds '#', '$' or '&'. Trace "A,B#x": "A" is added, the rest
					// "B#x" has no comma, so "B" is taken up to '#' and the loop stops, dropping
					// "x".
					if(commaFoundPos!=-1)
					{
						sqlServerList.Add(concatenedSQLServers.Substring(0,commaFoundPos));
						//the second parameter is the length
						concatenedSQLServers=concatenedSQLServers.Substring(commaFoundPos+1, concatenedSQLServers.Length-commaFoundPos-1);
						commaFoundPos=concatenedSQLServers.IndexOfAny(commaChar);//find the first matched char in the passed 
						//in concatenedSQLServers string
	
						backslashFoundPos=concatenedSQLServers.IndexOfAny(pARSET_SEPARATOR);//find the first matched char in the passed 
						//in concatenedSQLServers string
					}
					else
					{
						// Text after the first such separator is discarded, and a final segment
						// with neither a comma nor a separator is never added, so "A,B" yields
						// only "A".
						sqlServerList.Add(concatenedSQLServers.Substring(0,backslashFoundPos));
						break;
					}
				}
			}
			return sqlServerList;
		}
		#endregion
	}
}
