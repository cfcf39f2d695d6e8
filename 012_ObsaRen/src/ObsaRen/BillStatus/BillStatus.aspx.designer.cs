namespace ObsaRen.BillStatus
{
    public partial class BillStatus
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
