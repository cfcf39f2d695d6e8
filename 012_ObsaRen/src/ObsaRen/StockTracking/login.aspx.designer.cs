namespace ObsaRen.StockTracking
{
    public partial class login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
