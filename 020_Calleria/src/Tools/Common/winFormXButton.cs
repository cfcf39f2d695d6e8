using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Calleria.Tools.Common
{
    /// <summary>
    /// Grays or restores the Close item of a form's window menu, which also governs the title-bar
    /// close button.
    /// </summary>
    public static class WinFormXButton
    {
        #region Win 32 stuff

        //This is win32 stuff
        private const int SC_CLOSE = 61536; //close value in menu
        private const int MF_GRAYED = 1; //disabled value for grayed out option in menu.
        private const int MF_ENABLED = 0; //enabled value.
        private const int MF_DISABLED = 2; //disbaled value for normal disabled menu option.

        /// <summary>
        /// Revert false returns the window's current menu without resetting it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(IntPtr HWNDValue, bool Revert);

        [DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
        private static extern int EnableMenuItem(IntPtr tMenu, int targetItem, int targetStatus);


        #endregion

        public static void Enable(Form form)
        {
            EnableMenuItem(GetSystemMenu(form.Handle, false), SC_CLOSE, MF_ENABLED);
        }

        public static void Disable(Form form)
        {
            EnableMenuItem(GetSystemMenu(form.Handle, false), SC_CLOSE, MF_GRAYED);
        }



    }

}
