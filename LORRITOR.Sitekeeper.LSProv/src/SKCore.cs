/*
 * Declares native bindings to two exports that write a buy or update link as a UTF-16 string into
 * a caller-sized StringBuilder, taking an int flag by reference.
 */
using System;
using System.Text;
using System.Security;
using System.Runtime.InteropServices;

namespace LORRITOR.Sitekeeper.LSProv
{
    public class SKCore
    {

        [DllImport("SKCore.dll", EntryPoint = "GetBuyURL")]
        public static extern UInt32 GetBuyURL(ref int TryBuy, [Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder buyURL);

        [DllImport("SKCore.dll", EntryPoint = "GetUpdateURL")]
        public static extern UInt32 GetUpdateURL(ref int TryBuy, [Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder updateURL);

    }
}
