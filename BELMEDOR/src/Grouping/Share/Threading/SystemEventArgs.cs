using System;

namespace BELMEDOR.Grouping.Share.Threading
{
	/// <summary>
	/// SystemEventArgs defines event data for status messaging 
	/// </summary>
	[Serializable]
	public class SystemEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields can be set after construction, so a handler can change the data that later
		/// handlers see.
		/// </summary>
		private int _code;
		private string _msg;
		/// <summary>
		/// constructor 
		/// </summary>
		/// <param name="code">Event Code</param>
		/// <param name="msg">Event Message</param>
		public SystemEventArgs(int code, string msg)
		{
			_code = code;
			_msg = msg;
		}

		/// <summary>
		/// Gets and sets Event Code
		/// </summary>
		public int Code
		{
			get {return _code;}
			set {_code = value;}
		}

		/// <summary>
		/// Gets and sets Event Message
		/// </summary>
		public string Message
		{
			get {return _msg;}
			set {_msg = value;}
		}

	}
}
