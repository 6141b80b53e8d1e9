using System;
using System.Windows.Forms;
using BELMEDOR.CommHandler.Security;

namespace BELMEDOR.CommHandler
{
	/// <summary>
	/// Process-wide holder of the client identity used on the channel.
	/// </summary>
	public class ChannelAssistant
	{
		private static ChannelAssistant _channelAssistant = new ChannelAssistant();

		private int		_loginAttempts = 3;
		private string	_machineName = "";
		private string	_productName = "";
		private string	_userName = null;
		private bool	_shouldImpersonate = false;

		private ChannelAssistant()
		{
		}

		public static ChannelAssistant GetChannelAssistant()
		{
			return _channelAssistant;
		}

		#region Public properties and methods

		public void SetLoginAttempts(int loginAttempts)
		{
			_loginAttempts = loginAttempts;
		}

		public void SetMachineName(string machineName)
		{
			_machineName = machineName;
		}

		public void SetProductName(string productName)
		{
			_productName = productName;
		}

		public void SetUserName(string userName)
		{
			_userName = userName;
		}

		/// <summary>
		/// The user name set for this client. When none was set, the user is asked for his
		/// credentials, at most LoginAttempts times.
		/// </summary>
		public string UserName
		{
			get
			{
				for (int i = 0; (null == _userName || 0 == _userName.Length) && i < _loginAttempts; i++)
				{
					CredentialsForm form = new CredentialsForm(_machineName, _productName);
					if (DialogResult.OK == form.ShowDialog() && 0 < form.txtUserName.Text.Length)
					{
						_userName = (0 < form.txtDomainName.Text.Length) ?
							form.txtDomainName.Text + "\\" + form.txtUserName.Text : form.txtUserName.Text;
					}
					form.Dispose();
				}
				return _userName;
			}
		}

		public bool ShouldImpersonate
		{
			get{	return _shouldImpersonate;		}
			set{	_shouldImpersonate = value;		}
		}

		#endregion
	}
}
