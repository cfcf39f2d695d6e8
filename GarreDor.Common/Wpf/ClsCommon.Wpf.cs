using System.Linq;
using System.Windows;

namespace GarreDor.Common
{
    public static partial class ClsCommon
    {
        /// <summary>Closes the application's leftover windows (all but the main window and the active one).</summary>
        public static void Windowsunload()
        {
            if (Application.Current == null)
                return;
            foreach (Window window in Application.Current.Windows.OfType<Window>().ToList())
            {
                if (window != Application.Current.MainWindow && !window.IsActive)
                    window.Close();
            }
        }
    }
}
