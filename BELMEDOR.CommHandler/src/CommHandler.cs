/*
 * Holds remoting settings for a channel and its remote types, loaded from an XML file by
 * SetConfigFile or set through the setters, and applies them in Start. SetConfigFile resolves the
 * path, reads the communication, object, most-recently-used server and security sections into
 * protected fields, and wraps any failure in one generic exception. Start asks the virtual
 * GenerateConfigFile for a remoting configuration file, passes it to
 * RemotingConfiguration.Configure and then deletes it. The settings must therefore be in place
 * before Start; the base GenerateConfigFile only points at the custom file, and an override can
 * write a file from these fields instead.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Runtime.Remoting;
using System.Reflection;


namespace BELMEDOR.CommHandler
{
	public class CommHandler
	{
		/// <summary>
		/// When false, ReadObjectSection skips every object entry of the configuration file, so
		/// only objects added through SetRemoteObject are kept.
		/// </summary>
		protected bool _configuredRemoteObjects = true;

		protected bool			_enableSecurity = false;
		protected int			_clientPortNumber = 0;
		protected int			_serverPortNumber = 80;
		protected string		_serverName = "";
		protected string		_configFileCustom = "";
		protected string		_configFileStandard = "";
		protected string		_soapsudsPrefix = "";
		protected string		_formatter = "binary";
		protected CHANNEL_PROTOCOL _channelProtocol = CHANNEL_PROTOCOL.NONE;	
		/// <summary>
		/// Filled by SetConfigFile so that the first server listed in the file is on top of the
		/// stack.
		/// </summary>
		protected Stack			_mruServer = new Stack();
		/// <summary>
		/// RemoteObject entries collected from the configuration file and from SetRemoteObject, in
		/// the order they were added.
		/// </summary>
		protected ArrayList		_remoteObjects = new ArrayList();
		protected XmlTextWriter _xmlWriter = null;

		/// <summary>
		/// Client security values are copied as raw text from clientSecuritySettings and stay null
		/// when that section is absent.
		/// </summary>
		protected string		_clientSecurity_SinkProviderType;
		protected string		_clientSecurity_SecurityPackage;
		protected string		_clientSecurity_ImpersonationLevel;
		protected string		_clientSecurity_AuthenticationLevel;

		/// <summary>
		/// Server security values are copied as raw text from serverSecuritySettings and stay null
		/// when that section is absent.
		/// </summary>
		protected string		_serverSecurity_TypeFilterLevel;
		protected string		_serverSecurity_SinkProviderType;
		protected string		_serverSecurity_SecurityPackage;
		protected string		_serverSecurity_AuthenticationLevel;
		protected string		_serverSecurity_AuthenticationPeriod;
		protected string		_serverSecurity_OldAgeCheckPeriod;


		#region Public properties and methods

		public bool EnableSecurity
		{
			get{	return _enableSecurity;		}
			set{	_enableSecurity = value;	}
		}

		public void SetEnableSecurity(bool enableSecurity)
		{
			this.EnableSecurity = enableSecurity;
		}

		public string ConfigurationFile
		{
			get{	return _configFileCustom;		}
			set{	_configFileCustom = value;		}
		}

		public CHANNEL_PROTOCOL PROTOCOL
		{
			get{		return _channelProtocol;		}
			set{		_channelProtocol = value;		}
		}

		public bool ConfiguredRemoteObjects
		{
			get{	return _configuredRemoteObjects;	}
			set{	_configuredRemoteObjects = value;	}
		}

		public CommHandler()
		{
			_enableSecurity = false;
			_clientPortNumber = 0;
			_serverPortNumber = 80;
			_serverName = "";
			_formatter = "binary";
			_channelProtocol = CHANNEL_PROTOCOL.NONE;
			_mruServer = new Stack();

			_configFileCustom = "";
			_configFileStandard = "";
			_soapsudsPrefix = "";
			_xmlWriter = null;

			_configuredRemoteObjects = true;          
			_remoteObjects = new ArrayList();
		}
		
		/// <summary>
		/// This operation starts the .NET remoting service to make the server listen.
		/// </summary>
		public virtual void Start()
		{
			// A new GUID name in the temp folder gives each Start its own file; it is deleted once
			// Configure has read it.
			_configFileStandard = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".config");
			GenerateConfigFile();
			RemotingConfiguration.Configure( _configFileStandard );
			FileInfo fileInfo = new FileInfo(_configFileStandard);
			fileInfo.Delete();
		}

		public virtual void Stop()
		{
		}

		protected virtual void GenerateConfigFile()
		{
			// This should be overwritten in the overriden method.
			_configFileStandard = _configFileCustom;
		}
		/// <summary>
		/// This operation extracts all of the configuration information from the given Xml
		/// file.
		/// </summary>
		public void SetConfigFile(string configFile)
		{
			// First get the absolute path
			if(configFile[1] != ':')
				configFile = GetAbsoulutePath(configFile);
			
			_configFileCustom = configFile;

			#region read xml and network configuration values

			try
			{
				// Use configuraiton to config a channel
				XmlTextReader srcXml = new XmlTextReader(configFile);
				// DTD processing is prohibited and both resolvers are null, so loading neither
				// expands DTDs nor fetches external resources.
				srcXml.DtdProcessing = DtdProcessing.Prohibit;
				srcXml.XmlResolver = null;
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				xmldoc.Load( srcXml );

				// get communication values
				ReadCommunicationSection(xmldoc.SelectSingleNode("configuration/remoting/communication"));

				// get remoteObject*.
				XmlNodeList l = xmldoc.SelectNodes("configuration/remoting/objects/object");
				foreach(XmlNode o in l )
				{
					ReadObjectSection(o);
				}

				// get mru server
				string[] mruServerList = xmldoc.SelectSingleNode("configuration/remoting/mruServer").InnerText.Split(';');
				// Pushing from the last entry to the first leaves the first listed server on top,
				// so "a;b;c" pushes c, b, a and Pop returns a first.
				for( int i=mruServerList.Length-1; i>=0; i--)
					_mruServer.Push( mruServerList[i] );


				// Client Security Section
				this.ReadClientSecuritySection(xmldoc.SelectSingleNode("configuration/remoting/clientSecuritySettings"));

				// Server Security Section
				this.ReadServerSecuritySection(xmldoc.SelectSingleNode("configuration/remoting/serverSecuritySettings"));

				srcXml.Close();
			}
			catch(Exception)
			{
				// A missing node, a bad number or an unreadable file all end here, and the
				// original exception is not passed on.
				throw new Exception("Error: Error in reading configuration file.");
			
			}
			
			#endregion
		}
		public void SetServerPortNumber(int portNumber)
		{
			_serverPortNumber = portNumber;
		}

		public void SetMessageFormatter(string formatter)
		{
			_formatter = formatter;
		}

		public void SetChannelProtocol(CHANNEL_PROTOCOL channelProtocol)
		{
			_channelProtocol = channelProtocol;
		}

		public void SetRemoteObject( string assemblyName,
										string typeName,
										string endUri,
										ACTIVATION_MODE activationMode
									)
		{
			// If there is already added name, dont add it
			foreach( RemoteObject ro in _remoteObjects)
			{
				// Entries are matched only by a case-sensitive type name, so the first
				// registration of a type wins and later ones are ignored.
				if( ro.TypeName.Equals(typeName) )
					return;
			}
			
			_remoteObjects.Add( new RemoteObject( assemblyName,
				typeName, endUri, activationMode) );
		}

		public void SetRemoteObject( RemoteObject remoteObject)
		{
			// Unlike the four-argument overload, this adds the entry without checking for a
			// duplicate type name.
			_remoteObjects.Add(remoteObject);
		}
		#endregion

		#region Helper methods

		//This function returns absolute directory path of the file given
		protected string GetAbsoulutePath(string strFile)
		{
			// A relative file name is combined with the folder of the executing assembly, so
			// "remoting.xml" resolves next to the assembly file.
			FileInfo executingFileInfo = new FileInfo( Assembly.GetExecutingAssembly().Location );

			return Path.Combine(executingFileInfo.DirectoryName, strFile);
			
		}

		/// <summary>
		/// Reads values from given Xml document node
		/// </summary>
		protected void ReadCommunicationSection(XmlNode communicationNode)
		{
			// Every child node must exist once the section is present, since InnerText is read
			// without a null check and Int32.Parse throws on text that is not a number.
			if( communicationNode != null)
			{
				_serverName = communicationNode.SelectSingleNode("./serverName").InnerText;
				_serverPortNumber = Int32.Parse(communicationNode.SelectSingleNode("./serverPortNumber").InnerText);
				_clientPortNumber = Int32.Parse(communicationNode.SelectSingleNode("./clientPortNumber").InnerText);
				_formatter= communicationNode.SelectSingleNode("./formatter").InnerText;
				// Goes through the string overload, so any protocol text other than "tcp" selects
				// HTTP.
				this.SetChannelProtocol( communicationNode.SelectSingleNode("./protocol").InnerText);
			}
		}

		/// <summary>
		/// Reads values from given Xml document node
		/// </summary>
		protected void ReadObjectSection(XmlNode objectNode)
		{
			if(!_configuredRemoteObjects)
				return;	// If remote objects were configured by using remoting service, do not use them.

			if(objectNode != null)
			{
				string assembly, typeName, typeUri, activationMode;
				assembly = objectNode.SelectSingleNode("./assemblyName").InnerText;
				typeName = objectNode.SelectSingleNode("./typeName").InnerText;
				typeUri = objectNode.SelectSingleNode("./typeUri").InnerText;
				activationMode = objectNode.SelectSingleNode("./activationMode").InnerText;
				
				ACTIVATION_MODE amode = ACTIVATION_MODE.NONE;
				// Matching is case-sensitive, and an unrecognised mode leaves the entry as
				// ACTIVATION_MODE.NONE rather than failing.
				if( activationMode.Equals("CLIENT_ACTIVATED") )
					amode = ACTIVATION_MODE.CLIENT_ACTIVATED;
				else if( activationMode.Equals("SINGLECALL") )
					amode = ACTIVATION_MODE.SINGLECALL;
				else if( activationMode.Equals("SINGLETON") )
					amode = ACTIVATION_MODE.SINGLETON;

				// Object entries are added without the duplicate type-name check that the
				// four-argument SetRemoteObject performs.
				_remoteObjects.Add( new RemoteObject( assembly, typeName, typeUri,  amode) );
			}
		}
		protected void ReadClientSecuritySection(XmlNode clientSecuritySettingsNode)
		{
			if( clientSecuritySettingsNode != null)
			{
				_clientSecurity_SinkProviderType = clientSecuritySettingsNode.SelectSingleNode("./sinkProviderType").InnerText;
				_clientSecurity_SecurityPackage= clientSecuritySettingsNode.SelectSingleNode("./securityPackage").InnerText;
				_clientSecurity_ImpersonationLevel = clientSecuritySettingsNode.SelectSingleNode("./impersonationLevel").InnerText;
				_clientSecurity_AuthenticationLevel= clientSecuritySettingsNode.SelectSingleNode("./authenticationLevel").InnerText;
			}
		}
		protected void ReadServerSecuritySection(XmlNode serverSecuritySettingsNode)
		{
			if( serverSecuritySettingsNode != null)
			{			
				_serverSecurity_TypeFilterLevel = serverSecuritySettingsNode.SelectSingleNode("./typeFilterLevel").InnerText;
				_serverSecurity_SinkProviderType = serverSecuritySettingsNode.SelectSingleNode("./sinkProviderType").InnerText;
				_serverSecurity_SecurityPackage= serverSecuritySettingsNode.SelectSingleNode("./securityPackage").InnerText;
				_serverSecurity_AuthenticationLevel = serverSecuritySettingsNode.SelectSingleNode("./authenticationLevel").InnerText;
				_serverSecurity_AuthenticationPeriod = serverSecuritySettingsNode.SelectSingleNode("./authenticationPeriod").InnerText;
				_serverSecurity_OldAgeCheckPeriod = serverSecuritySettingsNode.SelectSingleNode("./oldAgeCheckPeriod").InnerText;
			}
		}

		/// <summary>
		/// This returns the channel protocol to use.
		/// </summary>
		protected string GetChannelProtocol()
		{
			string channelProtocol = "";

			// NONE and any other value fall to the default branch, so an unset protocol yields
			// "http".
			switch( _channelProtocol )
			{
				case CHANNEL_PROTOCOL.HTTP:
				{
					channelProtocol = "http";
					break;
				}
				case CHANNEL_PROTOCOL.TCP:
				{
					channelProtocol = "tcp";
					break;
				}
				default:
				{
					channelProtocol = "http";
					break;
				}
			}

			return channelProtocol;
		}

		protected void SetChannelProtocol(string channelProtocol)
		{
			// Upper-casing makes the match case-insensitive: "Tcp" gives TCP, while "udp" or an
			// empty string gives HTTP.
			channelProtocol = channelProtocol.ToUpper();
			if( channelProtocol.Equals("TCP") )
				_channelProtocol = CHANNEL_PROTOCOL.TCP;
			else
				_channelProtocol = CHANNEL_PROTOCOL.HTTP;
		}
		#endregion
	}
}
