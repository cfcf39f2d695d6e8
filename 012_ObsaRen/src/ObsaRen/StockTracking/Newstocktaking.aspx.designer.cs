namespace ObsaRen.StockTracking
{
    public partial class Newstocktaking
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
