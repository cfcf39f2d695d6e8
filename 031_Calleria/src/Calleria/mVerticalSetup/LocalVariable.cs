/*
 * Keeps the setup's working values as static fields that any code in the assembly can read or
 * overwrite at any time, with no locking or reset, so each value lasts for the process until it is
 * assigned again. IDs start at 0 and text starts as an empty string until something is saved into
 * them.
 */
using System;
using System.Windows.Forms;
using Calleria.Activation;
namespace Calleria.mVerticalSetup
{
    static class LocalVariable
    {
        //BindData
        public static bool BindDataSource = false;
        //Tooltip
        public static ToolTip tt_ValidationMessage = new System.Windows.Forms.ToolTip();

        //VariableFromSave
        public static int InstallationProcessTypeID = 0;
        public static int VerticalID = 0;
        public static string Vertical = string.Empty;
        public static int EditionID = 0;
        public static string Edition = string.Empty;
        public static string InstallPath = string.Empty;
        public static string DatabaseName = string.Empty;
        public static string DatabaseMDFName = string.Empty;
        public static string DatabaseLDFName = string.Empty;        
        public static string GSTNumber = string.Empty;
        public static string License = string.Empty;

        public static string CompanyName = string.Empty;
        public static string FinancialYear = string.Empty;
        public static string FinancialFromToYear = string.Empty;
        public static string FinancialStartDate = string.Empty;
        public static string FinancialEndDate = string.Empty;
        public static string SkewCode = string.Empty;
        public static int ServerTypeId = 0;
        public static string ServerTypeName = string.Empty;
        public static string Version = aboutCalleria.ReleaseVersion;
        /// <summary>
        /// This runs during static initialization along with ReleaseVersion above, so an exception
        /// thrown here surfaces as a TypeInitializationException on the first use of any field in
        /// this class.
        /// </summary>
        public static string SecureId = NewVersionSystemID.get();
        public static int DatabaseRestoreAttachedTypeId = 0;
        public static string DatabaseRestoreAttachedType = string.Empty;
        
    }
}
