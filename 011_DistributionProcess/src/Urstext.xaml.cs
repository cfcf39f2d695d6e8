namespace DistributionProcess {
    
    
    /// <summary>
    /// Interaction logic for UrsText.xaml
    /// </summary>
    public partial class UrsText : System.Windows.Controls.UserControl {
        #region Constructor
        /// <summary>
        /// A display-only control with no behaviour of its own.
        /// </summary>
        public UrsText() {
            this.InitializeComponent();
        }
        #endregion
    }
}
