using System.Windows;
using System.Windows.Controls;

namespace ReportControl
{
    /// <summary>Debug window: shows the query the report last ran, selectable for copying.</summary>
    public partial class QueryWindow : Window
    {
        public QueryWindow(string query)
        {
            Title = "Query";
            Width = 700;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBox { Text = query, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }
    }
}
