using System.Windows;
using System.Windows.Controls;

namespace GarreDor.Common
{
    /// <summary>
    /// The WPF message box of the entry screens. With <c>isConfirm</c> it asks Yes/No and
    /// ShowDialog returns true for Yes; <c>defaultButton</c> ("Yes"/"No") gets the focus.
    /// </summary>
    public partial class MessageWindow : Window
    {
        public MessageWindow(string messageType, string caption, string message, bool isConfirm, string defaultButton)
        {
            Title = caption;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Tag = messageType;
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = message, MaxWidth = 400, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 10) });
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button yes = new Button { Content = isConfirm ? "Yes" : "OK", Width = 70, Margin = new Thickness(4, 0, 0, 0), IsDefault = !isConfirm || defaultButton != "No" };
            yes.Click += (s, e) => { DialogResult = true; };
            buttons.Children.Add(yes);
            if (isConfirm)
            {
                Button no = new Button { Content = "No", Width = 70, Margin = new Thickness(4, 0, 0, 0), IsCancel = true, IsDefault = defaultButton == "No" };
                no.Click += (s, e) => { DialogResult = false; };
                buttons.Children.Add(no);
                Loaded += (s, e) => (defaultButton == "No" ? no : yes).Focus();
            }
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
