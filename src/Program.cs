/*
 * Entry point that installs the resource manager, picks the application name from which of two
 * executables sits in the application folder, and opens AuthorizeFrm.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using ILVSLib;
using ILVSLib.ilAppSettings;
using ILStandardLIB;

namespace exnAuthorizeApp
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ILStandardLIB.ilStandardLIB.RsrcMngr = new RsrcMngrStndrd();

            bool IsExtraxion = System.IO.File.Exists(ILStandardLIB.ilStandardLIB.ApplicationFolder + "\\Extraxion.exe");
            bool IsBooster = System.IO.File.Exists(ILStandardLIB.ilStandardLIB.ApplicationFolder + "\\QtoBooster.exe");
            ILStandardLIB.ilStandardLIB.ApplicationName = IsExtraxion ? "ExtrAXION" : "QTOBooster";
            // Passing "alcdev" on the command line sets the development flag.
            ilLIB.AppFlags.Development = System.Environment.GetCommandLineArgs().Contains("alcdev");

            // Exactly one of the two executables must be present; with neither or both, the name
            // set above is discarded and the program exits.
            if ((IsExtraxion && IsBooster) || (!IsExtraxion && !IsBooster))
            {
                MessageBox.Show("Application name cannot be determined");
                return;
            }

            ILVSLib.ilAppSettings.AppSettings.Datastore = DatastoreMethod.File;
            ilLIB.SetLanguage("", -1);

            Application.Run(new AuthorizeFrm());
        }        
    }
}
