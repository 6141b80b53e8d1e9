using System;
using System.DirectoryServices;
using System.Collections;
using System.Text;
using System.Threading;
using BELMEDOR.DirectoryServices;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Grouping
{
	public class ActiveDirectoryLoader : AbstractGroupEntryLoader
	{
		/// <summary>
		/// ProcessChildren counts the SubType 7 ancestors directly above a parent. Once more than
		/// this many are found, the parent's members are not listed, which bounds how deep such
		/// chains are expanded.
		/// </summary>
		private const int GROUP_MAX_DEPTH = 32;
		private const string ORGANIZATIONAL_UNIT_FILTER = "(objectClass=organizationalUnit)";
		private const string COMPUTER_CONTAINER_FILTER = "(&(objectClass=container)(cn=Computers))";
		private const string DOMAIN_FILTER = "(objectClass=domain)";
		private const string COMPUTER_FILTER = "(objectClass=computer)";
		private const string GROUP_FILTER = "(objectClass=group)";
		
		/// <summary>
		/// Held for callers through LockKey. LoadLive locks on the parent GroupEntry, not on this
		/// object.
		/// </summary>
		private object _lockKey;
		
		private string _domain;
		private string _domainContext;
		private string _user;
		private string _password;
		private bool _useGC;

		/// <summary>
		/// Passes no domain, so the constructor resolves the root domain through
		/// ActiveDirectoryHelper without credentials and prefers the global catalog.
		/// </summary>
		public ActiveDirectoryLoader():this(null, null, null, null, true)
		{
		}

		public ActiveDirectoryLoader(string domain, string domainContext, 
			string user, string password, bool useGC)
		{
			// Empty user or password strings are normalized to null, so later calls see a single
			// "no credential" value.
			_user = (user!=null && user.Length>0)?user:null;
			_password = (password!=null && password.Length>0)?password:null;
			_useGC = useGC;

			try
			{
				// There are three cases. With no domain, the default root context is resolved.
				// With a domain but no context, that domain's root is resolved with the given
				// credentials. With both given, they are used as they are and no directory access
				// takes place.
				if (domain == null)
				{
					_domainContext = ActiveDirectoryHelper.GetADRootDomain();
					_domain = ActiveDirectoryHelper.ConvertToFQDN(_domainContext);
				}
				else if (domainContext == null)
				{
					_domainContext = ActiveDirectoryHelper.GetADRootDomain(domain, _user, _password);
					_domain = ActiveDirectoryHelper.ConvertToFQDN(_domainContext);
				}
				else
				{
					_domain = domain;
					_domainContext = domainContext;
				}
			}
			catch(System.Exception e)
			{
				if (domain == null)
				{
					// Any failure becomes an ActiveDirectoryException. The error code tells
					// whether the default domain or the named one was unreachable, and the named
					// form carries the domain string.
					throw new ActiveDirectoryException(ErrorCodeEnum.FAILED_TO_CONNECT_TO_DEFAULT_AD_DOMAIN);
				}
				throw new ActiveDirectoryException(ErrorCodeEnum.FAILED_TO_CONNECT_TO_AD_DOMAIN, domain);
			}
		}

		/// <summary>
		/// Returns one loader per root domain tree listed in the forest's Partitions container. The
		/// domain is first resolved to a root context and FQDN, as the constructor does. Each
		/// qualifying nCName then becomes a loader that shares that FQDN and the credentials but
		/// has its own naming context, with the global catalog preferred. The result is an empty
		/// array when no partition qualifies.
		/// </summary>
		public static ActiveDirectoryLoader[] GetLoaders(string domain,string user, string password)
		{
			user = (user!=null && user.Length>0)?user:null;
			password = (password!=null && password.Length>0)?password:null;

			string domainContext = null;

			try
			{
				if (domain == null)
				{
					domainContext = ActiveDirectoryHelper.GetADRootDomain();
					domain = ActiveDirectoryHelper.ConvertToFQDN(domainContext);
				}
				else
				{
					domainContext = ActiveDirectoryHelper.GetADRootDomain(domain, user, password);
					domain = ActiveDirectoryHelper.ConvertToFQDN(domainContext);
				}
			}
			catch(System.Exception e)
			{
				if (domain == null)
				{
					throw new ActiveDirectoryException(ErrorCodeEnum.FAILED_TO_CONNECT_TO_DEFAULT_AD_DOMAIN);
				}
				throw new ActiveDirectoryException(ErrorCodeEnum.FAILED_TO_CONNECT_TO_AD_DOMAIN, domain);
			}

			// Partitions sits under the configuration context built from the resolved root
			// context. For example, DC=a,DC=b gives CN=Partitions,CN=Configuration,DC=a,DC=b.
			string path = "LDAP://" + ActiveDirectoryHelper.GetServer(domain) + '/' + "CN=Partitions,CN=Configuration," +
				domainContext;
			ArrayList arrayList = new ArrayList(3);

			DirectoryEntry entry = null;
			string s = null;
			try
			{
				entry = new DirectoryEntry(path, user, password);
				foreach (DirectoryEntry child in entry.Children)
				{
					s = child.Properties["nCName"].Value as string;
					// Domain partitions (systemFlags bit 2) named with DC= and with no trustParent
					// are treated as tree roots; child domains and application partitions are
					// skipped.
					if (s.StartsWith("DC=") && child.Properties["trustParent"].Value == null
						&& (Convert.ToInt32(child.Properties["systemFlags"].Value) & 2) != 0)
					{
						arrayList.Add(s);
					}
				}
			}
			catch(System.Exception e)
			{
				// A failure while listing partitions propagates to the caller. The finally block
				// still disposes the bound entry and ignores any error from that disposal.
				throw e;
			}
			finally
			{
				try
				{
					if (entry != null)
					{
						entry.Dispose();
					}
				}
				catch(System.Exception e)
				{
				}
			}

			ActiveDirectoryLoader[] loaders = new ActiveDirectoryLoader[arrayList.Count];
			int i = 0;
			foreach(string distName in arrayList)
			{
				// Each loader gets both a domain and a context, so the constructor takes its third
				// branch and performs no lookup.
				ActiveDirectoryLoader loader = new ActiveDirectoryLoader(domain, distName, user, password, true);
				loaders[i] = loader;
				i++;
			}
			return loaders;
		}

		/// <summary>
		/// Rebuilds the loader that produced an entry, and returns null for non-AD entries. Walking
		/// up to the nearest ROOT_CHILD ancestor finds the keys CreateRoot saved there. With no
		/// such ancestor, a default loader is returned. Each call creates a new loader, and its
		/// constructor may throw.
		/// </summary>
		public static ActiveDirectoryLoader GetLoader(GroupEntry entry)
		{
			if (!entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY))
			{
				return null;
			}
			while (entry != null && !entry.IsGroupType(GroupTypeEnum.ROOT_CHILD))
			{
				entry = entry.Parent;
			}

			ActiveDirectoryLoader loader;
			if (entry != null)
			{
				string useGC = entry.GetString("useGC");
				// Anything other than exactly "Y", including a missing value, turns the global
				// catalog off.
				bool bUseGC = (useGC != null && useGC.Equals("Y"));
				loader = new ActiveDirectoryLoader(entry.GetString("domain"), 
					entry.GetString("domainContext"),
					entry.GetString("user"),
					entry.GetString("password"),
					bUseGC);
			}
			else
			{
				loader = new ActiveDirectoryLoader();
			}
			return loader;
		}

		public Object LockKey
		{
			get
			{
				return _lockKey;
			}
			set
			{
				_lockKey = value;
			}
		}

		public override void Close()
		{
		}

		public override GroupEntry CreateRoot()
		{
			// Builds the root entry from the settings resolved at construction.
			return CreateRoot(_domain, _domainContext, _user, _password);
		}

		/// <summary>
		/// Reading Name forces the bind, so a global catalog failure lands in the catch. The catch
		/// retries over LDAP on the server chosen by ActiveDirectoryHelper and turns _useGC off,
		/// both for this loader and in the stored setting. A failure on that retry propagates.
		/// </summary>
		private GroupEntry CreateRoot(string domain, string domainContext, string user, string password)
		{
			string path = "GC://" + domain + '/' + domainContext;
			DirectoryEntry dirEntry = null;
			string name = null;
			try
			{
				dirEntry = new DirectoryEntry(path, user, password);
				// Strips a leading DC= from the name, so DC=sales becomes sales; any other name is
				// kept unchanged.
				name = (dirEntry.Name.IndexOf("DC=") == 0)?
					dirEntry.Name.Substring(3):dirEntry.Name;
			}
			catch(System.Exception e)
			{
				path = "LDAP://" + ActiveDirectoryHelper.GetServer(domain) + '/' + domainContext;
				dirEntry = new DirectoryEntry(path, user, password);
				name = (dirEntry.Name.IndexOf("DC=") == 0)?
					dirEntry.Name.Substring(3):dirEntry.Name;
				_useGC = false;
			}

			GroupEntry entry = new GroupEntry(
				GroupTypeEnum.ACTIVE_DIRECTORY, name);
			// Typed ROOT_CHILD and DOMAIN, so GetLoader stops at this entry and GetDomain uses its
			// name for machines below it.
			entry.SetGroupType(GroupTypeEnum.ROOT_CHILD, true);
			entry.SetGroupType(GroupTypeEnum.DOMAIN, true);
			entry.SubType = 3;
			// GetLoader reads these keys back from this entry, and GetDirectoryEntry uses distName
			// to reach the object again.
			entry.SetString("domain", domain, 1);
			entry.SetString("domainContext", domainContext, 1);
			entry.SetString("distName", (string) dirEntry.Properties["distinguishedName"].Value, 1);
			entry.SetString("user", user, 0);
			entry.SetString("password", password, 0);
			entry.SetString("useGC", (_useGC)?"Y":"N", 0);
			
			dirEntry.Close();
			dirEntry.Dispose();
			
			return entry;
		}

		public override int LoadLive(GroupEntry parent)
		{
			// Locking the parent keeps two threads from searching and adding children to the same
			// entry at once. The lock is released in finally even when the search throws.
			Monitor.Enter(parent);
			try
			{
				using(DirectoryEntry entry = this.GetDirectoryEntry(parent))
				{
					this.ProcessChildren(parent, entry);
					entry.Close();
				}
			}
			finally
			{
				Monitor.Exit(parent);
			}
			// This is the child count after loading, which includes children that were already
			// there, because names already present are not added again.
			return parent.Children.Count;
		}

		public DirectoryEntry GetDirectoryEntry(string distName)
		{
			string path = null;
			if (_useGC)
			{
				path = "GC://" + _domain + '/' + distName;
			}
			else
			{
				path = "LDAP://" + ActiveDirectoryHelper.GetServer(_domain) + '/' + distName;
			}
			return new DirectoryEntry(path, _user, _password);
		}

		public DirectoryEntry GetDirectoryEntry(GroupEntry entry)
		{
			return GetDirectoryEntry(entry, _useGC);
		}
			
		/// <summary>
		/// With useGC, the stored distName is bound through the global catalog. Without it, a
		/// loader in GC mode first opens the object over GC and asks ActiveDirectoryHelper for the
		/// matching LDAP path. A loader in LDAP mode builds that path directly. GetLdapEntry always
		/// takes the non-GC branch.
		/// </summary>
		public DirectoryEntry GetDirectoryEntry(GroupEntry entry, bool useGC)
		{
			string path = null;
			if (useGC)
			{
				path = "GC://" + _domain + '/' + entry.GetString("distName");
			}
			else
			{
				if (_useGC)
				{
					DirectoryEntry gcEntry = new DirectoryEntry("GC://" + _domain + '/' + entry.GetString("distName"));
					path = ActiveDirectoryHelper.GetLdapPath(gcEntry, _user, _password);
				}
				else
				{
					path = "LDAP://" + ActiveDirectoryHelper.GetServer(_domain) + '/' + entry.GetString("distName");
				}
			}

			return new DirectoryEntry(path, _user, _password);
		}

		public DirectoryEntry GetLdapEntry(DirectoryEntry gcEntry)
		{
			return ActiveDirectoryHelper.GetLdapEntry(gcEntry, _user, _password);
		}

		public DirectoryEntry GetLdapEntry(GroupEntry entry)
		{
			return GetDirectoryEntry(entry, false);
		}

		/// <summary>
		/// Sets up the searcher in one of two modes, then hands the results to
		/// ProcessSearchResults. A SubType 7 entry has its member attribute turned into an OR of
		/// distinguishedName matches, searched over the domain's subtree. Any other entry gets a
		/// one-level search under its own object. Both modes load the same four attributes.
		/// </summary>
		private void ProcessChildren(GroupEntry parent, DirectoryEntry adEntry)
		{
			using(DirectorySearcher adSearcher = new DirectorySearcher())
			{
				if (parent.SubType == 7)
				{

					//Check group depth;
					int depthCount = 0;
					GroupEntry ge = parent;
					// Counts only the unbroken run of SubType 7 ancestors; the first other
					// ancestor ends the count. With 33 such ancestors the test 33 > 32 holds and
					// no search runs; with 32 the search runs.
					while((ge = ge.Parent) != null)
					{
						if (ge.SubType == 7)
						{
							depthCount++;
						}
						else
						{
							break;
						}
					}
					if (depthCount > GROUP_MAX_DEPTH)
					{
						return ;
					}
					
					int cnt = adEntry.Properties["member"].Count;
					// A group without members has nothing to search for, and an empty OR filter
					// is refused by the directory.
					if (cnt == 0)
					{
						return ;
					}
					// Each member DN becomes one escaped equality term. For example, members CN=x
					// and CN=y(1) give (|(distinguishedName=CN=x)(distinguishedName=CN=y\281\29)).
					// The factor 128 only sets the initial capacity.
					StringBuilder filter = new StringBuilder(cnt * 128);
					filter.Append("(|");
					foreach(string path in adEntry.Properties["member"])
					{
						filter.Append("(distinguishedName=" + EscapeFilterValue(path) + ")");
					}
					filter.Append(")");

					adSearcher.SearchScope = SearchScope.Subtree;
					adSearcher.SearchRoot = GetDirectoryEntry(_domainContext);
					adSearcher.Filter = filter.ToString();
					adSearcher.PropertiesToLoad.Add("name");
					adSearcher.PropertiesToLoad.Add("distinguishedName");
					adSearcher.PropertiesToLoad.Add("dNSHostName");
					adSearcher.PropertiesToLoad.Add("objectClass");
				}
				else
				{
					// Matches any OU, domain, computer or group directly under adEntry, or a
					// container named Computers.
					StringBuilder filter = new StringBuilder(256);
					filter.Append("("); // '('
					filter.Append("|"); // '|'
					filter.Append(ORGANIZATIONAL_UNIT_FILTER);
					filter.Append(COMPUTER_CONTAINER_FILTER);
					filter.Append(DOMAIN_FILTER);
					filter.Append(COMPUTER_FILTER);
					filter.Append(GROUP_FILTER);
					filter.Append(')');

					// The member search starts from the domain's root, while container searches
					// stay under adEntry.
					adSearcher.SearchScope = SearchScope.OneLevel;
					adSearcher.SearchRoot = adEntry;
					adSearcher.PropertiesToLoad.Add("name");
					adSearcher.PropertiesToLoad.Add("distinguishedName");
					adSearcher.PropertiesToLoad.Add("dNSHostName");
					adSearcher.PropertiesToLoad.Add("objectClass");
				}

				using(SearchResultCollection searchResults = adSearcher.FindAll())
				{
					ProcessSearchResults(parent, searchResults);
					searchResults.Dispose();
				}
			}
		}

		/// <summary>
		/// Replaces the five characters with special meaning inside an LDAP filter value by a
		/// backslash and their two-digit hex code, so a DN holding them matches literally. For
		/// example, a*b becomes a\2ab. Other characters pass through unchanged, and null returns
		/// null.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			if (value == null)
			{
				return null;
			}
			StringBuilder escaped = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\':
						escaped.Append("\\5c");
						break;
					case '*':
						escaped.Append("\\2a");
						break;
					case '(':
						escaped.Append("\\28");
						break;
					case ')':
						escaped.Append("\\29");
						break;
					case '\0':
						escaped.Append("\\00");
						break;
					default:
						escaped.Append(c);
						break;
				}
			}
			return escaped.ToString();
		}

		/// <summary>
		/// Gives each result one subtype by scanning its objectClass values in the order returned
		/// and taking the first recognised one. Values such as top match nothing, so the scan
		/// continues past them. A container counts only when its name is exactly Computers, and
		/// results without objectClass are skipped.
		/// </summary>
		private void ProcessSearchResults(GroupEntry parent,
			SearchResultCollection searchResults)
		{
			//AD-related encapsulation
			foreach (SearchResult child in searchResults)
			{
				if (child.Properties.Contains("objectClass"))
				{
					ADTypeEnum subType = ADTypeEnum.UNKNOWN;
					foreach (string objectClass in child.Properties["objectClass"])
					{
						if (objectClass.Equals("computer"))
						{
							subType = ADTypeEnum.AD_COMPUTER;
							break;
						}
						else if (objectClass.Equals("organizationalUnit"))
						{
							subType = ADTypeEnum.AD_OU;
							break;
						}
						else if (objectClass.Equals("domain"))
						{
							subType = ADTypeEnum.AD_DC;
							break;
						}
						else if (objectClass.Equals("group"))
						{
							subType = ADTypeEnum.AD_GROUP;
							break;
						}
						else if (objectClass.Equals("container") &&
							child.Properties["name"][0].Equals("Computers"))
						{
							subType = ADTypeEnum.AD_CN;
							break;
						}
					}

					// A result is passed on only when its subtype's numeric value is nonzero.
					if ((int) subType != 0)
					{
						this.ProcessNode(parent, subType, child);
					}
				}
			}
		}

		/// <summary>
		/// Adds a child named after the result's name attribute, unless the parent already has a
		/// child with that name; in that case the existing child is left unchanged. New children
		/// are marked ORIGIN_LIVE and keep the distinguishedName as distName for later
		/// GetDirectoryEntry calls.
		/// </summary>
		private void ProcessNode(GroupEntry parent, ADTypeEnum subType, SearchResult node)
		{
			// 0000 0010
			int groupType = (int)GroupTypeEnum.ACTIVE_DIRECTORY;
			if (subType == ADTypeEnum.AD_DC)
			{
				// 0000 0000 0010 0000 0000 0000 0000 0000
				// DOMAIN  AD_DC - 0000 0000 0010 0000 0000 0000 0000 0010
				groupType |= (int)GroupTypeEnum.DOMAIN;
			}
			
			string name = (string) node.Properties["name"][0];
			GroupEntry entry = parent.GetChild(name);
			
			if (entry == null)
			{
				entry = new GroupEntry(groupType, name);
				entry.SetGroupState(GroupStateEnum.ORIGIN_LIVE, true);
				entry.SetDefaultPropertyAttributes(1);
				entry.SubType = (int) subType;
				entry.SetString("distName", (string) node.Properties["distinguishedName"][0]);
				entry.Parent = parent;
				if (subType == ADTypeEnum.AD_COMPUTER)
				{
					// The domain is the name of the nearest DOMAIN ancestor, or null when there is
					// none.
					string domain = GetDomain(parent);
					Machine machine = LoadMachine(entry, name, domain);
					// Marks the machine as coming from AD and clears the info flags. In this file,
					// only SetMachineInfo sets MACHINE_INFO_FROM_AD again.
					machine.SetState(MachineStateEnum.MACHINE_FROM_AD, true); 
					machine.SetState(MachineStateEnum.MACHINE_INFO_FROM_AD, false);
					machine.SetState(MachineStateEnum.MACHINE_INFO_SET, false);
					if (node.Properties.Contains("dNSHostName"))
					{
						machine.DnsHostName = node.Properties["dNSHostName"][0] as string;
					}
					// An absent or empty dNSHostName falls back to the machine name.
					if (machine.DnsHostName == null || machine.DnsHostName.Equals(""))
					{
						machine.DnsHostName = machine.Name;
					}
				}
			}
		}

		/// <summary>
		/// Follows the same steps as ProcessNode, but reads single values from a Hashtable. A
		/// missing dNSHostName key yields null and therefore the machine name.
		/// </summary>
		private void ProcessNode2(GroupEntry parent, ADTypeEnum subType, Hashtable props)
		{
			// 0000 0010
			int groupType = (int)GroupTypeEnum.ACTIVE_DIRECTORY;
			if (subType == ADTypeEnum.AD_DC)
			{
				// 0000 0000 0010 0000 0000 0000 0000 0000
				// DOMAIN  AD_DC - 0000 0000 0010 0000 0000 0000 0000 0010
				groupType |= (int)GroupTypeEnum.DOMAIN;
			}
			
			string name = (string) props["name"];
			GroupEntry entry = parent.GetChild(name);
			
			if (entry == null)
			{
				entry = new GroupEntry(groupType, name);
				entry.SetGroupState(GroupStateEnum.ORIGIN_LIVE, true);
				entry.SetDefaultPropertyAttributes(1);
				entry.SubType = (int) subType;
				entry.SetString("distName", (String) props["distinguishedName"]);
				entry.Parent = parent;
				if (subType == ADTypeEnum.AD_COMPUTER)
				{
					string domain = GetDomain(parent);
					Machine machine = LoadMachine(entry, name, domain);
					machine.SetState(MachineStateEnum.MACHINE_FROM_AD, true); 
					machine.SetState(MachineStateEnum.MACHINE_INFO_FROM_AD, false);
					machine.SetState(MachineStateEnum.MACHINE_INFO_SET, false);
					machine.DnsHostName = props["dNSHostName"] as string;
					if (machine.DnsHostName == null || machine.DnsHostName.Equals(""))
					{
						machine.DnsHostName = machine.Name;
					}
				}
			}
		}

		/// <summary>
		/// Reads dNSHostName, operatingSystem, operatingSystemServicePack and
		/// operatingSystemVersion from the entry's LDAP object and stores the parsed numbers on the
		/// machine. Missing or unparsable parts give 0 or an empty string. Any other failure,
		/// including a null loader for a non-AD entry, sets Status to -1 and skips the OS
		/// assignments. MACHINE_INFO_FROM_AD is set either way.
		/// </summary>
		public static void SetMachineInfo(GroupEntry entry, Machine machine)
		{
			ActiveDirectoryLoader dirLoader = GetLoader(entry);
			DirectoryEntry adEntry = null;
			try
			{
				adEntry = dirLoader.GetLdapEntry(entry);
				machine.DnsHostName = (string) adEntry.Properties["dNSHostName"].Value;
				if (machine.DnsHostName == null)
				{
					machine.DnsHostName = machine.Name;
				}

				int i = 0;

				int servicePack = 0;
				int buildNumber = 0;
				int osVersionMajor = 0;
				int osVersionMinor = 0;
				string osInfo = (string) adEntry.Properties["operatingSystem"].Value;
				if (osInfo == null)
				{
					osInfo = "";
				}
				string osService = (string) adEntry.Properties["operatingSystemServicePack"].Value;
				if (osService == null)
				{
					osService = "";
				}
				else
				{
					// The number follows the 13-character prefix, so "Service Pack 2" yields 2. A
					// suffix that is not a plain integer leaves servicePack at 0.
					i = osService.IndexOf("Service Pack ", 0);
					if (i > -1)
					{
						try
						{
							servicePack = Int32.Parse(osService.Substring(i + 13));
						}
						catch(System.SystemException e)
						{
						}
					}
				}

				string osVersion = (string) adEntry.Properties["operatingSystemVersion"].Value;
				if (osVersion == null)
				{
					osVersion = "";
				}
				// Splits the version as major.minor (build). For example, "4.7 (1234)" gives major
				// 4 from the text before the dot, minor 7 from the trimmed text up to the
				// parenthesis, and build 1234 from between the parentheses. Without a dot, all
				// three stay 0. Without a parenthesis, minor runs to the end of the string and
				// build stays 0.
				i = osVersion.IndexOf('.');
				if (i > -1)
				{
					try
					{
						osVersionMajor = Int32.Parse(osVersion.Substring(0, i));
					}
					catch(System.SystemException e)
					{
						osVersionMajor = 0;
					}
					int imax = osVersion.IndexOf('(', i);
					if (imax == -1)
					{
						imax = osVersion.Length;
					}
					try
					{
						osVersionMinor = Int32.Parse(osVersion.Substring(i + 1, imax-i-1).Trim());
					}
					catch(System.SystemException e)
					{
						osVersionMinor = 0;
					}
					if (imax < osVersion.Length)
					{
						i = imax;
						imax = osVersion.IndexOf(')', i);
						try
						{
							buildNumber = Int32.Parse(osVersion.Substring(i+1,imax-i-1));
						}
						catch(System.SystemException e)
						{
							buildNumber = 0;
						}
					}
				}
				adEntry.Close();
				adEntry.Dispose();

				machine.OSServicePackDescription = osService;
				machine.OSVersionInfo = osVersion;
				machine.OSServicePack = servicePack;
				machine.OSVersionBuild = buildNumber;
				machine.OSVersionMajor = osVersionMajor;
				machine.OSVersionMinor = osVersionMinor;
			}
			catch(System.Exception e)
			{
				machine.Status = -1;
			}
			finally
			{
				if (adEntry != null)
				{
					adEntry.Close();
					adEntry.Dispose();
				}				
			}
			machine.SetState(MachineStateEnum.MACHINE_INFO_FROM_AD, true); 
		}

		/// <summary>
		/// Starts at the given entry itself and returns the Name of the first entry flagged DOMAIN
		/// on the way up, or null when there is none.
		/// </summary>
		private string GetDomain(GroupEntry entry)
		{
			string domainName = null;
			while(entry != null)
			{
				if (entry.IsGroupType(GroupTypeEnum.DOMAIN))
				{
					domainName = entry.Name;
					break;
				}
				entry = entry.Parent;
			}
			return domainName;
		}
		
		/// <summary>
		/// The loader keeps only strings, a flag and a lock object between calls, so there is
		/// nothing to release.
		/// </summary>
		public override void Dispose()
		{
		}
	}
}
