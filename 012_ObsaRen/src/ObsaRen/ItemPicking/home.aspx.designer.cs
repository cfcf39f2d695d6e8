namespace ObsaRen.ItemPicking
{
    public partial class home
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
