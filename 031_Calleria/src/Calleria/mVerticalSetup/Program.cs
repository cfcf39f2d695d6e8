/*
 * Starts the setup tool: a server system must pass the login screen before the setup form opens
 * modally, and any other system gets a message and exits.
 */
using System;
using System.Windows.Forms;
using Calleria.Activation;

namespace Calleria.mVerticalSetup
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
            // This runs before IsServer is read, so the flag is taken only after the settings have
            // loaded.
            GarreDor.Common.GlobalVariables.ReadINI();
            bool isServer = GarreDor.Common.GlobalVariables.IsServer;

            if (isServer)
            {
                // After a true result the form gets the user details that LoginCRM exposes.
                // ShowDialog blocks, so Main returns once the form closes.
                if (LoginCRM.LoginScreen(LoginCRM.loginType.Setup, "4", false))
                {
                    new mVerticalSetup(LoginCRM.loginUserId, LoginCRM.loginUserName, LoginCRM.loginUserMobileNumber, LoginCRM.loginCRMCategoryID).ShowDialog();
                }
                else
                {
                    Application.ExitThread();
                    Application.Exit();
                }
            }
            else
            {
                MessageBox.Show("Client system not support for mVertical.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.ExitThread();
                Application.Exit();
            }
            

        }
    }
}
