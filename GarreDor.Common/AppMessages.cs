using System.Windows.Forms;

namespace GarreDor.Common
{
    /// <summary>
    /// The suite's message boxes. The owner may be a WinForms window, a WPF window or null; the
    /// box is shown over a WinForms owner and on its own otherwise.
    /// </summary>
    public static partial class AppMessages
    {
        private static DialogResult Show(object owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            IWin32Window window = owner as IWin32Window;
            if (window != null)
            {
                return MessageBox.Show(window, message, caption, buttons, icon, defaultButton);
            }
            return MessageBox.Show(message, caption, buttons, icon, defaultButton);
        }

        private static MessageBoxIcon IconOf(int messageType)
        {
            switch (messageType)
            {
                case 1: return MessageBoxIcon.Information;
                case 2: return MessageBoxIcon.Error;
                default: return MessageBoxIcon.Warning;
            }
        }

        public static void DisplayAlertMessage(string message)
        {
            DisplayAlertMessage(null, message);
        }

        public static void DisplayAlertMessage(object owner, string message)
        {
            Show(owner, message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>messageType: 0 warning, 1 information, 2 error.</summary>
        public static void DisplayAlertMessage(object owner, string message, int messageType)
        {
            Show(owner, message, "Alert", MessageBoxButtons.OK, IconOf(messageType));
        }

        public static void DisplayAlertMessage(object owner, string message, EnumMessageType messageType)
        {
            Show(owner, message, "Alert", MessageBoxButtons.OK, messageType == EnumMessageType.Error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }

        public static void DisplayAlertMessage(object owner, string message, LogMessageType messageType)
        {
            Show(owner, message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void DisplayErrorMessage(object owner, string message)
        {
            Show(owner, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void DisplayMessage(string title, string caption, string message)
        {
            Show(null, caption + "\n\n" + message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks a yes/no question; true for Yes. defaultButton "No" (any case) puts the focus on
        /// No, anything else on Yes.
        /// </summary>
        public static bool DisplayConfirmMessage(string title, string caption, string message, string defaultButton = "Yes")
        {
            MessageBoxDefaultButton focus = defaultButton != null && defaultButton.ToLower().Equals("no") ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1;
            return Show(null, caption + "\n\n" + message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, focus) == DialogResult.Yes;
        }
    }
}
