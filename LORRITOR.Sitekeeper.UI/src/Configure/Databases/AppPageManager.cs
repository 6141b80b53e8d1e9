using System.Windows.Forms;
using BELMEDOR;
using BELMEDOR.UI;
using BELMEDOR.API;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.AppPages;
using LORRITOR.Sitekeeper.Share;
using LORRITOR.Sitekeeper.SKAPI;


namespace LORRITOR.Sitekeeper.UI.Configure.Databases
{
	/// <summary>
	/// Holds the one database configuration and session that every page of this wizard reads and
	/// writes through _appPageManager.
	/// </summary>
	public class AppPageManager : BELMEDOR.UI.Common.Controls.AppPageManager
	{

		// Optionally declare the customized variables
		protected SKDBConfig _dbConfig  = null;
		protected SKSession _session = null;
		
		// Optionally implement the publically accessable properties
		public SKDBConfig DBConfig
		{
			get { return _dbConfig; }
		}
		public SKSession Session
		{
			get{ return _session; }
		}

		
		public AppPageManager()
		{
			// Don't change this code block unless you know what you are doing
			MyInitialization();
		}

		private void MyInitialization()
		{
			// Initialize all the customized variables and objects
			if ( LORRITOR.Sitekeeper.UI.SKApp.SKSession == null )
			{
				// With no session, both fields stay null, and each page's null check on DBConfig
				// then stops its handlers early.
				return;
			}
			_session = SKApp.SKSession;
			// One config object is created per manager, so values set on earlier pages carry
			// through to later ones until Commit or RollBack.
			_dbConfig = (SKDBConfig)_session.NewDBConfig(); 
		
		}
		
	}
}
