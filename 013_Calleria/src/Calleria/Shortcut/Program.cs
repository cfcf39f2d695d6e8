/*
 * Starts the Shartcut form, but only when a SubApplicationInstallationPath built with false
 * reports a blank ApplicationName. With exactly one command-line argument, its two '~'-separated
 * parts go to ArgumentSecureKeys.Validate before the form runs; with any other count, the form
 * runs only when ApplicationMultiInstance.isRunning returns false.
 */
using System;
using System.Windows.Forms;
using GarreDor.Common;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using NetFwTypeLib;

namespace Calleria.Shortcut
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string[] arguments = Environment.GetCommandLineArgs();

            SubApplicationInstallationPath sub = new SubApplicationInstallationPath(false);
            if (sub.ApplicationName.Trim().Equals(""))
            {
                // GetCommandLineArgs puts the executable path at index 0, so a length of 2 means
                // one user argument.
                if (arguments.Length.Equals(2))
                {
                    string[] arg = arguments[1].Split('~');
                    Calleria.Tools.Common.ArgumentSecureKeys.Validate(arg[0], arg[1]);

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Shartcut());
                }
                else
                {
                    if (Calleria.Tools.Common.ApplicationMultiInstance.isRunning().Equals(false))
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new Shartcut());
                    }
                }
            }
        }
    }
}
