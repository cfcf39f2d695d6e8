using System.Windows;
using System.Windows.Controls;

namespace GarreDor.Common
{
    /// <summary>The small "please wait" window shown while a report is being generated.</summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            Width = 260;
            Height = 80;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = "Please wait..." });
            panel.Children.Add(new ProgressBar { Height = 16, IsIndeterminate = true, Margin = new Thickness(0, 8, 0, 0) });
            Content = panel;
        }
    }
}
