/*
 * Configures and runs the client side of a .NET Remoting connection. It collects server, port,
 * formatter and security settings and writes them into a remoting configuration XML file, with one
 * client entry per remote object. It opens a single authenticated session object and keeps it
 * alive from a background thread that calls KeepAlive shortly before each lease expires. On Stop
 * it writes the most-recently-used server names back into a custom config file, then stops the
 * keep-alive thread before the base class shuts down.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading;
using System.Security.Principal;
using System.Runtime.Remoting;



namespace BELMEDOR.CommHandler
{
	/// <summary>
	/// Client half of the communication handler; the session and keep-alive thread held here are
	/// created once per instance by GetSessionObject.
	/// </summary>
	public class CommHandlerClient : CommHandler, IDisposable
	{
		/// <summary>
		/// Milliseconds the keep-alive thread sleeps between KeepAlive calls, derived from the
		/// session lease in GetSessionObject.
		/// </summary>
		protected int _sessionPollTime = 0;
		protected Thread _keepAliveThread = null;
		/// <summary>
		/// The single session for this client; once set it is returned by every later
		/// GetSessionObject call.
		/// </summary>
		protected BaseSession _onlySession = null;

		#region Constructor and Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CommHandlerClient() 
		{
			// null all security elements to fall back on the settings 
			// in the config file.
			_clientSecurity_SinkProviderType = "";
			_clientSecurity_SecurityPackage = "";
			_clientSecurity_ImpersonationLevel = "";
			_clientSecurity_AuthenticationLevel = "";

			// Defaults the shared assistant to 3 login attempts; SetLoginAttempts can override
			// this afterwards.
			ChannelAssistant.GetChannelAssistant().SetLoginAttempts(3);
		}

        /// <summary>
        /// Destuctor
        /// </summary>
        ~CommHandlerClient()
		{
			Dispose();
		}
		#endregion


		#region Propeties
		public string SecuritySinkProviderType
		{
			set
			{
				_clientSecurity_SinkProviderType = value;
			}
			get
			{
				return _clientSecurity_SinkProviderType;
			}
		}

		public string SecuritySecurityPackage
		{
			set
			{
				_clientSecurity_SecurityPackage = value;
			}
			get
			{
				return _clientSecurity_SecurityPackage;
			}
		}

		public string SecurityImpersonationLevel
		{
			set
			{
				_clientSecurity_ImpersonationLevel = value;
			}
			get
			{
				return _clientSecurity_ImpersonationLevel;
			}
		}

		public string SecurityAuthenticationLevel
		{
			set
			{
				_clientSecurity_AuthenticationLevel = value;
			}
			get
			{
				return _clientSecurity_AuthenticationLevel;
			}
		}

		public BaseSession Session
		{
			get
			{
				return _onlySession;
			}
		}

		public string SoapsudsPrefix
		{
			get
			{
				return _soapsudsPrefix;
			}
			set
			{
				_soapsudsPrefix = value;
			}
		}

		public string ServerName 
		{
			get
			{
				return _serverName;
			}
			set
			{
				_serverName = value;
			}
		}

		/// <summary>
		/// The getter reads the top entry without removing it, and the setter pushes, so earlier
		/// names stay beneath it until SaveMRUServer pops them all.
		/// </summary>
		public string MRUServer 
		{
			get
			{
				return (string)_mruServer.Peek();
			}
			set
			{
				_mruServer.Push((object)value);
			}
		}
		#endregion

        #region Methods

        /// <summary>
        /// Method forms of the property setters; each assigns the same field that
        /// GenerateConfigFile writes into the provider element.
        /// </summary>
        public void SetSecuritySinkProviderType(string securitySinkProviderType) 
		{
			_clientSecurity_SinkProviderType = securitySinkProviderType;
		}

        public void SetSecuritySecurityPackage(string securitySecurityPackage) 
		{
			_clientSecurity_SecurityPackage = securitySecurityPackage;
		}

        public void SetSecurityImpersonationLevel(string securityImpersonationLevel) 
		{
			_clientSecurity_ImpersonationLevel = securityImpersonationLevel;
		}

        public void SetSecurityAuthenticationLevel(string securityAuthenticationLevel) 
		{
			_clientSecurity_AuthenticationLevel = securityAuthenticationLevel;
		}

        public string GetMRUServer()
		{
			return MRUServer;
		}

        public void SetMRUServer(string serverName) 
		{
			MRUServer = serverName;
		}

        public void SetServerName(string serverName) 
		{
			_serverName = serverName;
		}

        public void SetSoapsudsPrefix(string soapsudsPrefix) 
		{
			_soapsudsPrefix = soapsudsPrefix;
		}

        public void SetClientPortNumber(int portNumber) 
		{
			_clientPortNumber = portNumber;
		}

        public void SetLoginAttempts(int loginAttempts) 
		{
			ChannelAssistant.GetChannelAssistant().SetLoginAttempts(loginAttempts);
		}

        public void SetMachineName(string machineName) 
		{
			ChannelAssistant.GetChannelAssistant().SetMachineName(machineName);
		}

        public void SetProductName(string prodcutName) 
		{
			ChannelAssistant.GetChannelAssistant().SetProductName(prodcutName);
		}

        /// <summary>
        /// Creates the type through Activator; whether the result is local or a remote proxy
        /// depends on how the type is registered in the loaded remoting configuration.
        /// </summary>
        public object GetObject(Type tObject) 
		{
			object remObject = Activator.CreateInstance(tObject);
			return remObject;
		}

        public BaseSession GetSessionObject(Type tSessionObject, 
			bool bImpersonate) 
		{

			// Later calls return the cached session and ignore both arguments, so the type and
			// impersonation flag of the first call stay in force.
			if(_onlySession != null)
				return (_onlySession);

			_onlySession = (BaseSession)Activator.CreateInstance(tSessionObject);

			// With security off, the current Windows account name becomes the user name passed to
			// AuthenticateClient below.
			if (false == _enableSecurity) 
			{
				ChannelAssistant.GetChannelAssistant().SetUserName(
					WindowsIdentity.GetCurrent().Name.ToString());
			}

			// Set before AuthenticateClient so the assistant already carries the impersonation
			// choice during authentication.
			ChannelAssistant.GetChannelAssistant().ShouldImpersonate = bImpersonate;
			_onlySession.AuthenticateClient(
				ChannelAssistant.GetChannelAssistant().UserName, bImpersonate);

			// Wakes 60 seconds before the lease runs out; for example, a 300-second lease gives
			// 240 seconds, or 240000 ms, and the lease must exceed 60 seconds for the wait to be
			// positive.
			_sessionPollTime = _onlySession.LeaseTimeInSeconds - 60;
			_sessionPollTime = _sessionPollTime * 1000;


			_keepAliveThread = new Thread(new ThreadStart(this.KeepAliveThread));
			// A background thread, so a client that is never stopped does not keep the process alive.
			_keepAliveThread.IsBackground = true;
			_keepAliveThread.Start();

			return _onlySession;

		}

        public void StartImpersonateion()
		{
			ChannelAssistant.GetChannelAssistant().ShouldImpersonate = true;
		}

        public void StopImpersonateion()
		{
			ChannelAssistant.GetChannelAssistant().ShouldImpersonate = false;
		}

        /// <summary>
        /// SaveMRUServer runs first, which empties the MRU stack; Dispose then stops the keep-alive
        /// thread before the base class stops.
        /// </summary>
        override public void Stop() 
		{
			// save MRU servers
			SaveMRUServer();

			Dispose();
			base.Stop();
		}

        override protected void GenerateConfigFile() 
		{
			StringBuilder strValue = new StringBuilder();
			switch (_channelProtocol) 
			{
				case CHANNEL_PROTOCOL.HTTP:
					strValue.Append("http://");
					break;
				case CHANNEL_PROTOCOL.TCP:
					strValue.Append("tcp://");
					break;
				default:
					strValue.Append("http://");
					break;
			}
			strValue.Append(_serverName);
			strValue.Append(":" + _serverPortNumber.ToString());

			_xmlWriter = new XmlTextWriter(_configFileStandard, null);
			_xmlWriter.Indentation = 4;
			_xmlWriter.Formatting = Formatting.Indented;

			_xmlWriter.WriteStartElement("configuration");
			_xmlWriter.WriteStartElement("system.runtime.remoting");
			_xmlWriter.WriteStartElement("application");
			_xmlWriter.WriteStartElement("channels");

			_xmlWriter.WriteStartElement("channel");
			_xmlWriter.WriteAttributeString("ref", GetChannelProtocol());
			// The channel listens on the client port, which is separate from the server port used
			// in the URL.
			_xmlWriter.WriteAttributeString("port", _clientPortNumber.ToString());
			// adding SERIALIZATION FORMATTER
			_xmlWriter.WriteStartElement("clientProviders");
			_xmlWriter.WriteStartElement("formatter");
			_xmlWriter.WriteAttributeString("ref", _formatter);
			_xmlWriter.WriteEndElement();

			// The security provider is written only when security is enabled, and after the
			// formatter, so it follows the formatter inside clientProviders.
			if (true == _enableSecurity) 
			{
				// Security
				_xmlWriter.WriteStartElement("provider");
				_xmlWriter.WriteAttributeString("type", _clientSecurity_SinkProviderType);
				_xmlWriter.WriteAttributeString("securityPackage", _clientSecurity_SecurityPackage);
				_xmlWriter.WriteAttributeString("authenticationLevel", _clientSecurity_AuthenticationLevel);
				_xmlWriter.WriteAttributeString("impersonationLevel", _clientSecurity_ImpersonationLevel);
				_xmlWriter.WriteEndElement();
				
			}

			// end of SERIALIZATION FORMATTER
			_xmlWriter.WriteEndElement();
			// Together with the call above, these close clientProviders, channel and channels in
			// that order, so the client element becomes a sibling of channels inside application.
			_xmlWriter.WriteEndElement();
			_xmlWriter.WriteEndElement();


			_xmlWriter.WriteStartElement("client");
			_xmlWriter.WriteAttributeString("url", strValue.ToString());
			// Each remote object is written inside the open client element, so the URL base must
			// be complete before this call.
			AddRemoteObjects(strValue.ToString());
			_xmlWriter.WriteEndElement(); // end of client

			_xmlWriter.WriteEndElement(); // end of application
			_xmlWriter.WriteEndElement(); // end of system.runtime.remoting
			_xmlWriter.WriteEndElement(); // end of "Configuration"

			_xmlWriter.Flush();
			_xmlWriter.Close();

		}
		#endregion

		#region Private and Protected methods
        private void KeepAliveThread() 
		{
			// This condition never becomes false, so the loop ends only when Dispose aborts the
			// thread or the process exits.
			while (null != this) 
			{
				Console.WriteLine("CommHandlerClient KeepAlive Thread: Sleeping for {0} miliseconds " +
					"at {1}.", _sessionPollTime, DateTime.Now.ToShortTimeString());
				// The session is only touched after the sleep, so the first KeepAlive call comes
				// one full poll interval after the session was created.
				Thread.Sleep(_sessionPollTime);
				Console.WriteLine("CommHandlerClient KeepAlive Thread: Calling Session.KeepAlive method " + 
					"at {0}", DateTime.Now);

				if(_onlySession != null)
					_onlySession.KeepAlive();

			}
		}// end of KeepAliveThread()


		private void AddRemoteObjects(string remoteObjectUrl)
		{
			foreach (RemoteObject remObject in _remoteObjects) 
			{
				if (ACTIVATION_MODE.CLIENT_ACTIVATED == remObject.ActivationMode) 
				{
					_xmlWriter.WriteStartElement("activated");
					_xmlWriter.WriteAttributeString("type", remObject.TypeName + ", " +
						remObject.Assembly);
					_xmlWriter.WriteEndElement();
				} 
				else if ((ACTIVATION_MODE.SINGLETON == remObject.ActivationMode) || 
					(ACTIVATION_MODE.SINGLECALL == remObject.ActivationMode)) 
				{
					_xmlWriter.WriteStartElement("wellknown");
					_xmlWriter.WriteAttributeString("type", remObject.TypeName + ", " +
						remObject.Assembly);
					_xmlWriter.WriteAttributeString("url", remoteObjectUrl + "/" +
						remObject.TypeUri);
					_xmlWriter.WriteEndElement();
				}
			}
		}

		private void SaveMRUServer()
		{
			StringBuilder MRUServersInConfig = new StringBuilder();

			// Saving MRU server if exist
			if (true == (0 < _mruServer.Count))
			{				
				MRUServersInConfig.Append(_mruServer.Pop().ToString());
				while (true == (0 < _mruServer.Count))
				{
					MRUServersInConfig.Append(";" + _mruServer.Pop().ToString());
				}
			}
			else 
				return;

			FileInfo fi = new FileInfo(_configFileCustom);
			StreamReader sr = new StreamReader(fi.OpenRead());
			StringBuilder sb = new StringBuilder(sr.ReadToEnd());
			String sbString = sb.ToString();
			sr.Close();

			int startIndex;
			int endIndex;
			int removeLength;

			// Replaces only the text between the mruServer tags, keeping the rest of the custom
			// config file as read.
			startIndex = sbString.IndexOf("<mruServer>");
			endIndex = sbString.IndexOf("</mruServer>");
			startIndex = startIndex + ("<mruServer>".Length);
			removeLength = endIndex - startIndex;
			sb.Remove(startIndex, removeLength);
			sb.Insert(startIndex, MRUServersInConfig.ToString());

			FileInfo fiOut = new FileInfo(_configFileCustom);
			StreamWriter sw = new StreamWriter(fiOut.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite)); 
			sw.Write(sb.ToString());
			sw.Flush();
			// OpenOrCreate does not truncate, so the length is cut to the written position to drop
			// leftover bytes when the new text is shorter than the old.
			sw.BaseStream.SetLength(sw.BaseStream.Position);
			sw.Close();

		}// end of saveMRUServer()

		#endregion

		#region IDisposable Members

        public void Dispose()
		{
			// Join waits until the aborted thread has actually ended, and clearing the field makes
			// a second Dispose call, such as the finalizer after Stop, skip this block.
			if(null != _keepAliveThread)
			{
                _keepAliveThread.Abort();
                _keepAliveThread.Join();
				_keepAliveThread = null;
			}

			// take this object out of GC list
			GC.SuppressFinalize(this);	
		}

		#endregion

	}// end of class CommHandlerClient
}
