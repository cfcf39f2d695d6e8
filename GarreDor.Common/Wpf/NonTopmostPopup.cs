using System.Windows.Controls.Primitives;

namespace GarreDor.Common
{
    /// <summary>A Popup the XAML uses for in-grid pick windows (BatchWindow, search).</summary>
    public partial class NonTopmostPopup : Popup
    {
    }
}
