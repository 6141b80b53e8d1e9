/*
 * Writes a .NET Remoting server configuration XML file from stored settings and runs the remoting
 * host on a background thread. The security properties and the Set methods write the same
 * protected fields. GenerateConfigFile reads those fields to write the channel, provider,
 * formatter, lifetime and service entries, and calls AddRemoteObjects to write one entry per
 * remote object. Start launches a thread that runs the base class start and then forces a garbage
 * collection every sixty seconds. Stop aborts and joins that thread, and Dispose calls Stop.
 */
using System;
using System.Xml;
using System.Runtime.Remoting;
using System.Threading;
using System.Reflection;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace BELMEDOR.CommHandler
{
	/// <summary>
	/// AddRemoteObjects writes an entry only for CLIENT_ACTIVATED, SINGLETON and SINGLECALL, so an
	/// object left at NONE is left out of the service section.
	/// </summary>
	public enum ACTIVATION_MODE {NONE, SINGLETON, SINGLECALL, CLIENT_ACTIVATED};
	public enum CHANNEL_PROTOCOL {NONE, HTTP, TCP};

	public class CommHandlerServer : CommHandler, IDisposable
	{
		/// <summary>
		/// RemotingThread multiplies this by 1000 to get its sleep in milliseconds, 60 * 1000 =
		/// 60000.
		/// </summary>
		public const int GC_COLLECT_TIME_IN_SECONDS = 60; // GC.Collect() 호출간 시간 (초 단위)
		/// <summary>
		/// Stays null until Start runs, and Stop sets it back to null, so calling Stop again does
		/// nothing.
		/// </summary>
		protected Thread _remotingThread = null;
		/// <summary>
		/// These properties and the SetSecurity methods write the same fields, so either can be
		/// used as long as it happens before the config file is generated.
		/// </summary>
		public string ServerSecuritytypeFilterLevel
		{
			get {return _serverSecurity_TypeFilterLevel;}
			set {_serverSecurity_TypeFilterLevel = value;}
		}

		public string ServerSecuritySinkProviderType
		{
			get {return _serverSecurity_SinkProviderType;}
			set {_serverSecurity_SinkProviderType = value;}
		}

		public string ServerSecurityPackage
		{
			get {return _serverSecurity_SecurityPackage;}
			set {_serverSecurity_SecurityPackage = value;}
		}

		public string ServerSecurityAuthenticationLevel
		{
			get {return _serverSecurity_AuthenticationLevel;}
			set {_serverSecurity_AuthenticationLevel = value;}
		}

		public string ServerSecurityAuthenticationPeriod
		{
			get {return _serverSecurity_AuthenticationPeriod;}
			set {_serverSecurity_AuthenticationPeriod = value;}
		}

		public string ServerSecurityOldAgeCheckPeriod
		{
			get {return _serverSecurity_OldAgeCheckPeriod;}
			set {_serverSecurity_OldAgeCheckPeriod = value;}
		}

		/// <summary>
		/// \~english Construct function
		/// \~korean 생성자
		/// </summary>
		public CommHandlerServer()
		{
		
			// With "Low" as the default, the formatter gets a typeFilterLevel attribute unless
			// this is set to an empty string. The other fields start empty, so a provider written
			// with security on gets empty attributes unless they are set.
			_serverSecurity_TypeFilterLevel = "Low";
			_serverSecurity_SinkProviderType = "";
			_serverSecurity_SecurityPackage = "";
			_serverSecurity_AuthenticationLevel = "";
			_serverSecurity_AuthenticationPeriod = "";
			_serverSecurity_OldAgeCheckPeriod = "";
		}

		/// <summary>
		/// \~english Generate a config(xml) file of Remoting with the contents from the config file
		/// \~korean 공통 설정 파일을 기반으로 Remoting의 환경 설정(xml) 파일을 생성
		/// </summary>
		protected override void GenerateConfigFile()
		{
			GetChannelProtocol();
			// A null encoding makes XmlTextWriter write UTF-8, and it replaces any existing file
			// at this path.
			_xmlWriter = new XmlTextWriter(_configFileStandard, null );

			_xmlWriter.Indentation = 4;
			_xmlWriter.Formatting = Formatting.Indented;

			_xmlWriter.WriteStartElement("configuration");
			_xmlWriter.WriteStartElement("system.runtime.remoting");
			_xmlWriter.WriteStartElement("application");
			_xmlWriter.WriteStartElement("channels");
			_xmlWriter.WriteStartElement("channel");
			_xmlWriter.WriteAttributeString("ref", GetChannelProtocol());
			_xmlWriter.WriteAttributeString("port", _serverPortNumber.ToString());
			_xmlWriter.WriteStartElement("serverProviders");

			// When security is on, the provider is written inside serverProviders before the
			// formatter. The formatter is written in both cases.
			if(_enableSecurity == true)
			{
				_xmlWriter.WriteStartElement("provider");
				_xmlWriter.WriteAttributeString("type", _serverSecurity_SinkProviderType);
				_xmlWriter.WriteAttributeString("securityPackage", _serverSecurity_SecurityPackage);
				_xmlWriter.WriteAttributeString("authenticationLevel", _serverSecurity_AuthenticationLevel);
				_xmlWriter.WriteAttributeString("authenticationPeriod", _serverSecurity_AuthenticationPeriod);
				_xmlWriter.WriteAttributeString("oldAgeCheckPeriod", _serverSecurity_OldAgeCheckPeriod);
				_xmlWriter.WriteEndElement();
			}
	
			_xmlWriter.WriteStartElement("formatter");
			_xmlWriter.WriteAttributeString("ref", _formatter);
		
		    if(_serverSecurity_TypeFilterLevel != "")
		    {
				_xmlWriter.WriteAttributeString("typeFilterLevel", _serverSecurity_TypeFilterLevel);            
			}

			_xmlWriter.WriteEndElement();   // ~ </formatter>

			_xmlWriter.WriteEndElement();   // ~ </serverProviders>
			_xmlWriter.WriteEndElement();   // ~ </channel>
			_xmlWriter.WriteEndElement();   // ~ </channels>
		
			// The lifetime element is written only when security is off. In Remoting lifetime
			// syntax, "3M" means three minutes for both the lease and its renewal on each call.
			if(_enableSecurity == false)
			{
				_xmlWriter.WriteStartElement("lifetime");

				_xmlWriter.WriteAttributeString("leaseTime", "3M");
				_xmlWriter.WriteAttributeString("renewOnCallTime", "3M");
				_xmlWriter.WriteEndElement();
			}

			_xmlWriter.WriteStartElement("service");

			// This must run while the service element is still open, because AddRemoteObjects
			// writes its elements into whatever element is current.
			AddRemoteObjects();

			_xmlWriter.WriteEndElement();	// ~ </service>


			_xmlWriter.WriteEndElement();	// ~ </application>
			_xmlWriter.WriteEndElement();	// ~ </system.runtime.remoting>
			_xmlWriter.WriteEndElement();	// ~ </configuration>
		    // The file is only complete once Close runs, and the closed writer cannot be used
		    // again, so each generation needs a new writer.
		    _xmlWriter.Flush();
			_xmlWriter.Close();
		}


		public void SetSecurityTypeFilterLevel(string securityTypeFilterLevel)
		{
			_serverSecurity_TypeFilterLevel = securityTypeFilterLevel;
		}
		public void SetSecuritySinkProviderType(string securitySinkProviderType)
		{
			_serverSecurity_SinkProviderType = securitySinkProviderType;
		}
		public void SetSecurityPackage(string securityPackage)
		{
			_serverSecurity_SecurityPackage = securityPackage;
		}
		public void SetSecurityAuthenticationLevel(string securityAuthenticationLevel)
		{
			_serverSecurity_AuthenticationLevel = securityAuthenticationLevel;
		}
		public void SetSecurityAuthenticationPeriod(string securityAuthenticationPeriod)
		{
			_serverSecurity_AuthenticationPeriod = securityAuthenticationPeriod;
		}
		public void SetSecurityOldAgeCheckPeriod(string securityOldAgeCheckPeriod)
		{
			_serverSecurity_OldAgeCheckPeriod = securityOldAgeCheckPeriod;
		}


		/// <summary>
		/// \~english Add remote objects to the config file
		/// \~korean 원격 객체를 공통 설정 파일에 등록
		/// </summary>
		private void AddRemoteObjects()
		{
			// The type attribute joins the type and assembly names with a comma, for example
			// "Shop.Orders" and "ShopLib" give "Shop.Orders, ShopLib".
			foreach(RemoteObject o in _remoteObjects)
			{
				if(o.ActivationMode == ACTIVATION_MODE.CLIENT_ACTIVATED)
				{
					_xmlWriter.WriteStartElement("activated");
					_xmlWriter.WriteAttributeString("type", o.TypeName + ", " + o.Assembly);
					_xmlWriter.WriteEndElement();
				}
				else if(o.ActivationMode == ACTIVATION_MODE.SINGLETON)
				{
					_xmlWriter.WriteStartElement("wellknown");
					_xmlWriter.WriteAttributeString("type", o.TypeName + ", " + o.Assembly);
					_xmlWriter.WriteAttributeString("objectUri", o.TypeUri);
					_xmlWriter.WriteAttributeString("mode", "Singleton");
					_xmlWriter.WriteEndElement();
				}
				else if(o.ActivationMode == ACTIVATION_MODE.SINGLECALL)
				{
					_xmlWriter.WriteStartElement("wellknown");
					_xmlWriter.WriteAttributeString("type", o.TypeName + ", " + o.Assembly);
					_xmlWriter.WriteAttributeString("objectUri", o.TypeUri);
					_xmlWriter.WriteAttributeString("mode", "SingleCall");
					_xmlWriter.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// \~english Start Remoting
		/// \~korean Remoting 서비스 시작
		/// </summary>
		public override void Start()
		{
			// Start returns at once, and the remoting setup happens on the new thread.
			_remotingThread = new Thread(new ThreadStart(RemotingThread));
			_remotingThread.Start();
		}

		/// <summary>
		/// \~english A remoting thread
		/// \~korean 리모팅 쓰레드
		/// </summary>
		private void RemotingThread()
		{
			// After the base start, the loop keeps this thread alive and never exits by itself. It
			// ends only when Stop aborts the thread.
			base.Start();
			// Wait 60 second
			while(true)
			{ 
				Thread.Sleep(GC_COLLECT_TIME_IN_SECONDS*1000);   // 60초
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
		}


		/// <summary>
		/// \~english Stop Remoting
		/// \~korean Remoting 서비스 정지
		/// </summary>
		public override void Stop()
		{
			if ( _remotingThread != null )
			{
				// Abort interrupts the loop, usually while it is sleeping, and Join blocks until
				// the thread has finished.
				_remotingThread.Abort();
				_remotingThread.Join();
				_remotingThread = null;
			}
		}

		/// <summary>
		/// \~english Release all the resource used by Remoting thread
		/// \~korean 리모팅 쓰레드에서 사용한 리소스를 해제
		/// </summary>
		public void Dispose()
		{
			// Stop runs first so that the thread is gone before the forced collection.
			// SuppressFinalize then keeps the runtime from finalizing this object.
			Stop();
			GC.Collect();
			GC.SuppressFinalize(this);
		}
	}
}
