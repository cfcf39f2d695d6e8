/*
 * Shares paths, the logged-in user and two activation responses between parts of the setup through
 * static auto-properties. Unset strings read as null and numbers as 0, unlike the empty strings in
 * LocalVariable.
 */
namespace Calleria.mVerticalSetup
{
    static class PublicVariable
    {
        //Changable
        public static string registryInstallPath { get; set; }
        public static string FreshDatabasePath { get; set; }

        //common        
        public static string ParentPath { get; set; }
        public static string InstallPath { get; set; }
        public static string DatabasePath { get; set; }
        public static string DatabaseName { get; set; }
        public static string DatabaseMDFName { get; set; }
        public static string DatabaseLDFName { get; set; }


        /// <summary>
        /// Nothing in this class fills these values, so each one holds whatever other code later
        /// assigns.
        /// </summary>
        public static long LoginUserId { get; set; }
        public static string LoginUserName { get; set; }
        public static string LoginUserMobileNumber { get; set; }
        public static int LoginCRMCategoryID { get; set; }
        public static double DatabaseVersion { get; set; }
        public static string CRMServerDate { get; set; }
        public static string CRMServerTime { get; set; }

        //Functional
        public static Calleria.Activation.objActivationResponce oar_Main = new Calleria.Activation.objActivationResponce();
        /// <summary>
        /// This is a separate instance from oar_Main, created once at type initialization, so
        /// filling one does not change the other.
        /// </summary>
        public static Calleria.Activation.objActivationResponce oar_CRM = new Calleria.Activation.objActivationResponce();
    }
}
