using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent
{
	/// <summary>
	/// This page collects the network share of the setup program and the credentials to access it
	/// </summary>
	public class SpecifySharePage : LORRITOR.Sitekeeper.UI.SKAgentManagement.SpecifySharePage
	{
		#region Constructor

		/// <summary>
		/// Always builds the install variant, so the share page runs in install mode.
		/// </summary>
		public SpecifySharePage () : base (true)
		{
		}	

		#endregion // Constructor
	}
}
