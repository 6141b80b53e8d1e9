/*
 * Starts the Sitekeeper UI or loads a license package, depending on the command-line arguments.
 * With no arguments or "-r", it finds the folder holding the running assembly and starts
 * UuiShell.exe there, passing the second argument in quotes. With "-l", it reads the whole file
 * named by the second argument and hands its bytes to a license server client. All work runs in
 * the constructor, which Main calls once.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.IO;


using LORRITOR.TALBEZO.Licensing;
using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Sitekeeper
{
    public class SitekeeperMain
    {
        public SitekeeperMain(string[] args)
        {
            // Both default to empty, so with a single argument such as "-r", UuiShell.exe receives
            // "" as its argument.
            string argToCheck = "";
            string command = "";
            if (args.Length != 0)
            {
                //
                // First Argument is the command line option we accept
                if (args[0].Length != 0)
                {
                    argToCheck = args[0];
                    argToCheck = argToCheck.Trim();
                }
                //
                // second Argument is the path
                if (args.Length > 1 && args[1].Length != 0)
                {
                    command = args[1];
                    command = command.Trim();
                }
            }

            Process p = new Process();

            // Only Win32Exception is caught here, and codes other than 2 and 5 are swallowed
            // without a message.
            try
            {
                //
                // no command option is the same as "-r"
                if( ((string)"-r" == argToCheck) || (args.Length == 0) )
                {
                    //
                    //determine path of us
                    Module mod = Assembly.GetExecutingAssembly().GetModules()[0];
                    string strPath = mod.FullyQualifiedName;

                    // Covers both '\\' and the platform separator, so the directory split works
                    // wherever either one appears.
                    string backslashString = "\\" + Path.DirectorySeparatorChar;
                    char[] backslashChar = backslashString.ToCharArray();

                    int index = strPath.LastIndexOfAny(backslashChar);
                    // An index of -1 or 0 leaves the full path unchanged; for
                    // "C:\\app\\Sitekeeper.exe" the last '\\' is at 6, giving "C:\\app\\".
                    if ((-1 != index) && (0 != index) )
                    {
                        strPath = strPath.Substring(0, index + 1);
                    }
                    p.StartInfo.FileName = strPath + @"UuiShell.exe";
                    // The quotes keep a path with spaces as a single argument.
                    p.StartInfo.Arguments = "\"" + command + "\"";

                    //
                    //send command as command line to Sitekeeper UI
                    p.Start();
                }
                else if ((string)"-l" == argToCheck)
                {
                    //
                    // Load the license package named in our command string
                    string szLicensePackageToLoad = command;
                    
                    try
                    {
                        LsmClient lsmClient = new LsmClient( Licensing.LsServerName , 31052U, 2U );
                    
                        FileStream fs = new FileStream( szLicensePackageToLoad , FileMode.Open , FileAccess.Read );
                        
                        BinaryReader binary = new BinaryReader( fs );
                        
                        lsmClient.InsertLicense( 1 , (uint)fs.Length , binary.ReadBytes( (int)fs.Length ) );
                        
                        binary.Close();
                        fs.Close();
                    }
                    catch( System.Exception x )
                    {
                        // Any failure while loading, such as a missing file or a server error, is
                        // shown here, so it never reaches the outer handler.
                        System.Windows.Forms.MessageBox.Show( x.ToString() );
                    }
                }

            }
            catch (Win32Exception x)
            {
                if (x.NativeErrorCode == 2)
                {
                    //
                    //Generated when startInfo.Filename is incorrect
                    System.Windows.Forms.MessageBox.Show(x.Message + ". Check the path.");
                }

                else if (x.NativeErrorCode == 5)
                {
                    //
                    //Access denied
                    System.Windows.Forms.MessageBox.Show(x.Message + ". You do not have permission to print this file.");
                }
            }
        }
        [STAThread]
        static void Main( string[] args )
        {
            // An unrecognised option matches neither branch, and the program exits having done
            // nothing.
            new SitekeeperMain( args );
        }
    }
}
