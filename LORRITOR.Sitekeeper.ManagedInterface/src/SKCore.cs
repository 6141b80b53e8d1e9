/*
 * Declares the entry points of the native SKCore.dll as static P/Invoke methods. Each returns a
 * uint status code from the library, and strings cross as UTF-16 (LPWStr) where marked.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace LORRITOR.Sitekeeper.ManagedInterface
{
	public class SKCore
	{
		/// <summary>
		/// Passing handle by ref lets the library write into the caller's variable; StopServer
		/// takes a handle by value.
		/// </summary>
		[DllImport("SKCore.dll")]
		public static extern uint StartServer(ref UInt64 handle, bool wait);
		[DllImport("SKCore.dll")]
		public static extern uint StopServer(UInt64 handle);
		[DllImport("SKCore.dll")]
		public static extern uint StartLicensingServer();

		[DllImport("SKCore.dll")]
		public static extern uint StopLicensingServer();

	
		/// <summary>
		/// The library fills out StringBuilder arguments, and the caller's capacity sets the buffer
		/// size. Only GetRemoteMachineConfig also receives that size, as nSize.
		/// </summary>
		[DllImport("SKCore.dll")]
		public static extern uint GetBuyURL(ref int bTryBuy,[Out(), MarshalAs(UnmanagedType.LPWStr)] StringBuilder buyURL);
		
		[DllImport("SKCore.dll")]
		public static extern uint GetLSInfo(ref int bTryBuy,ref int RemainingHours,[Out(), MarshalAs(UnmanagedType.LPWStr)] StringBuilder buyURL);

		[DllImport("SKCore.dll")]
		public static extern uint GetUpdateURL(ref int bTryBuy,[Out(), MarshalAs(UnmanagedType.LPWStr)] StringBuilder updateURL);

		[DllImport("SKCore.dll")]
		public static extern uint SetRemoteMachineConfig(int nGroupId,[MarshalAs(UnmanagedType.LPWStr)]string szConfig);

		/// <summary>
		/// Hands one task of a due job to the engine for one machine; 0 means the engine carried
		/// it out, anything else is its error code.
		/// </summary>
		[DllImport("SKCore.dll")]
		public static extern uint RunTask(uint nJobId, uint nTaskId, uint nTaskType, [MarshalAs(UnmanagedType.LPWStr)]string szDomainName, [MarshalAs(UnmanagedType.LPWStr)]string szMachineName, [MarshalAs(UnmanagedType.LPWStr)]string szTaskData);

		[DllImport("SKCore.dll")]
		public static extern uint GetRemoteMachineConfig([MarshalAs(UnmanagedType.LPWStr)]string szMachineName,[Out,MarshalAs(UnmanagedType.LPWStr)]StringBuilder szConfig,int nSize);
	
	}
}
