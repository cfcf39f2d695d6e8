/*
 * Chooses the window to run from the first command-line argument. downloadsp opens ApplyPatch,
 * while autosp and hotsp open the download form for an auto or hot pack with the server and client
 * versions that follow; any other argument shows an error box, and no arguments at all exits
 * quietly.
 */
using System;
using System.Windows.Forms;
using Calleria.ApplyDownloadServicePack;

namespace Calleria.ApplyDownloadServicePack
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

            // Index 0 holds the program path, so strArgs[1] is the first real argument.
            string[] strArgs = System.Environment.GetCommandLineArgs();
            if (strArgs.Length > 1)
            {
                if (strArgs[1].ToString().Equals("downloadsp"))
                {
                    Application.Run(new ApplyPatch());
                    return;
                } 
                if (strArgs[1].ToString().Equals("autosp"))
                {
                    // autosp and hotsp need exactly two more arguments; for example, autosp 5.2
                    // 5.1 gives length 4, and any other count falls through to the error box.
                    if (strArgs.Length.Equals(4))
                    {
                        Application.Run(new AutoServicePackDownloadFromDB(strArgs[2].ToString(), strArgs[3].ToString(), false));
                        return;
                    }
                }
                if (strArgs[1].ToString().Equals("hotsp"))
                {
                    if (strArgs.Length.Equals(4))
                    {
                        Application.Run(new AutoServicePackDownloadFromDB(strArgs[2].ToString(), strArgs[3].ToString(), true));
                        return;
                    }
                }
                MessageBox.Show("Invalid Argument Value", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                
            }     
        }        
    }
}
