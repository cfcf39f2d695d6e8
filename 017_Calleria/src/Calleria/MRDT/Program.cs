/*
 * Starts the data report tool from one command-line argument of the form id,instance,database. It
 * checks the id, passes instance and database to ArgumentSecureKeys.Validate, and checks the
 * license before running the MRDT form for that id. Bad arguments end in a message box; an expired
 * license ends the process without one.
 */
using System;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.Tools.Common;

namespace Calleria.MRDT
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        { 
            String strMessage = "Not a valide argument.";
            // GetCommandLineArgs puts the program path at index 0, so the argument is args[1];
            // anything after it is ignored.
            string[] args = Environment.GetCommandLineArgs();
            int CompanyId = 0;
            string InstanceName = "";
            string DatabaseName = "";
            if (args.Length > 1)
            {
                // For example 12,SRV1,DataDb splits into 12, SRV1 and DataDb. Empty entries are
                // dropped, so 12,,DataDb has only two parts and is rejected.
                var arguments = args[1].Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (arguments.Length.Equals(3))
                {
                    // A non-numeric id leaves CompanyId at 0, which falls through to the not-found
                    // message.
                    int.TryParse(arguments[0].ToString(), out CompanyId);
                    InstanceName = arguments[1].ToString();
                    DatabaseName = arguments[2].ToString();
                    try
                    {
                        if (CompanyId > 0)
                        {
                            // Runs before any window is set up; an exception from it skips the
                            // form and is shown by the catch below.
                            ArgumentSecureKeys.Validate(InstanceName, DatabaseName);
                            Application.EnableVisualStyles();
                            Application.SetCompatibleTextRenderingDefault(false);
                            LicenseVerification.ASAInformation asa = Calleria.Activation.LicenseVerification.ASALicenseValidate(false, true);
                            // The form runs only when the license has not expired; otherwise Main
                            // returns without a message.
                            if (asa.Expiry == false)
                            {
                                var oFormLogin = new Calleria.MRDT.MRDT(CompanyId);
                                Application.Run(oFormLogin);
                            }
                        }
                        else
                        {
                            MessageBox.Show("MRDT ID " + CompanyId + " not found.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception c) { MessageBox.Show(c.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                }
                else
                {
                    MessageBox.Show(strMessage, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

            }
            else {
                MessageBox.Show(strMessage, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
