using System;
using System.DirectoryServices ;

using BELMEDOR.Grouping.Exception ;
using BELMEDOR.WinAPI ;

namespace BELMEDOR.DirectoryServices
{
	/// <summary>
	/// Summary description for ActiveDirectoryHelper.
	/// </summary>
	public class ActiveDirectoryHelper
	{
		// return false if the domain cannot be located or unreachable
		public static bool IsADAvailable()
		{
			try
			{
				// Any failure to read rootDSE, including network or permission errors, is taken to
				// mean that AD is unavailable.
				ActiveDirectoryHelper.GetADRootDomain();	
			}
			catch(System.Exception ex)
			{
				return false;
			}

			return true;
		}

		public static bool IsADAvailable(string domain, string user, string password)
		{
			try
			{
				ActiveDirectoryHelper.GetADRootDomain(domain, user, password);	
			}
			catch(System.Exception ex)
			{
				return false;
			}

			return true;
		}

		// Return the root distinguished name of the current user's AD domain
		public static string GetADRootDomain()
		{
			return GetRootDomain(GetRootDSEPath(null), null, null);
		}

		public static string GetADRootDomain(string domain, string user, string password)
		{
			return GetRootDomain(GetRootDSEPath(domain), user, password);
		}	

		// The setting naming the directory server ("host:port") that LDAP paths bind to.
		private const string SERVER_SETTING = "BELMEDOR.DirectoryServices.ActiveDirectoryHelper_Server";

		// Return the server an LDAP path names for a domain: the domain itself, which Windows
		// resolves to a domain controller, unless the setting names the server.
		public static string GetServer(string domain)
		{
			string server = System.Configuration.ConfigurationSettings.AppSettings[SERVER_SETTING];
			return (server != null && server.Length > 0) ? server : domain;
		}

		// Return the path of the root DSE: "LDAP://rootDSE" (the current domain's controller) or
		// "LDAP://<domain>/rootDSE". On a server named by the setting it is read at the empty DN,
		// the root DSE in LDAP terms, since Mono's DirectoryEntry does not know the name rootDSE.
		private static string GetRootDSEPath(string domain)
		{
			string server = GetServer(null);
			if (server != null)
			{
				return "LDAP://" + server + "/";
			}
			return (domain == null) ? "LDAP://rootDSE" : "LDAP://" + domain + "/rootDSE";
		}

		private static string GetRootDomain(string path, string user, string password)
		{
			DirectoryEntry RootDSE = new DirectoryEntry(path, user, password);
			// rootDomainNamingContext is the forest root, which can differ from the current
			// domain's defaultNamingContext.
			string defaultNamingContext = (string)RootDSE.Properties["rootDomainNamingContext"].Value;
			RootDSE.Close();
			RootDSE.Dispose();

			return defaultNamingContext;
		}

		public static DirectoryEntry GetLdapEntry(DirectoryEntry gcEntry, string user, string password)
		{
            // odd... have to create new directory entry -.- 
            return (new DirectoryEntry(GetLdapPath(gcEntry, user, password), user, password));
        }

        public static string GetLdapPath(DirectoryEntry gcEntry, string user, string password) 
        { 
            // Walks up the tree from the parent to the first domainDNS object, so the path names
            // the entry's own domain.
            DirectoryEntry de = gcEntry.Parent;
            string domain = null;

				
            while(de != null)
            { 
                if(de.SchemaClassName.Equals("domainDNS"))
                { 
                    domain = ConvertToFQDN((string)de.Properties["distinguishedName"].Value);
                    break;
                }
                de = de.Parent;
            }
            if(domain == null)
            {
                throw new ActiveDirectoryException(ErrorCodeEnum.AD_DOMAIN_CONTROLLER_NOT_FOUND, (string)gcEntry.Properties["distinguishedName"].Value);
            }

			return ("LDAP://" + GetServer(domain) + "/" + (string)gcEntry.Properties["distinguishedName"].Value);
        }

		// Take a DistinguishName and converts it into a hierarchical domain name like:
		// DC=corp,DC=example,DC=com becomes
		// corp.example.com
		public static string ConvertToFQDN(string adDomain)
		{
			// Only DC= is stripped, so a name that also holds OU= or CN= parts keeps them.
			adDomain = adDomain.Replace("DC=", "");
			return adDomain.Replace(',', '.');
		}

		// Return the fully qualified domain name
		public static string GetFQDN()
		{
			return GetComputerName(6u); // ComputerNameDnsFullyQualified
		}

		public static string GetComputerName(uint nameType)
		{
			System.Text.StringBuilder szBuffer = new System.Text.StringBuilder(256);
			// On input nLen is the buffer size in characters; the call updates it through ref.
			uint nLen = (uint) szBuffer.Capacity;

			int bSuccess = (int) WinAPIFunction.GetComputerNameEx(nameType, szBuffer, ref nLen);

			if(bSuccess == 0)
			{
				uint nErr = WinAPIFunction.GetLastError();
				// On failure the error text is returned in place of a name rather than thrown, so
				// callers get a string either way.
				szBuffer.Append("Error: GetComputerNameEx failed - Error: " + nErr);
			}
			
			return szBuffer.ToString();
		}
	}
}
