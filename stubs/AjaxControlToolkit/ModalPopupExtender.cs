// Stands in for AjaxControlToolkit.ModalPopupExtender: shows the panel PopupControlID over the page
// (BackgroundCssClass behind it) when TargetControlID is clicked, or when Show() was called on the
// server; OkControlID / CancelControlID hide it again.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }
        public string BackgroundCssClass { get; set; }
        public string OkControlID { get; set; }
        public string CancelControlID { get; set; }
        public bool DropShadow { get; set; }

        private bool showOnLoad;

        public void Show()
        {
            showOnLoad = true;
        }

        public void Hide()
        {
            showOnLoad = false;
        }

        private string clientId(string id)
        {
            Control c = string.IsNullOrEmpty(id) ? null : NamingContainer.FindControl(id);
            return c == null ? (id ?? "") : c.ClientID;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string popup = clientId(PopupControlID);
            writer.Write("<script type=\"text/javascript\">(function(){"
                + "var p=document.getElementById('" + popup + "');if(!p)return;"
                + "var bg=document.createElement('div');bg.className='" + (BackgroundCssClass ?? "") + "';"
                + "bg.style.cssText='position:fixed;left:0;top:0;width:100%;height:100%;display:none;z-index:9000';"
                + "document.body.appendChild(bg);p.style.zIndex=9001;"
                + "function show(){bg.style.display='block';p.style.display='block';p.style.position='fixed';return false;}"
                + "function hide(){bg.style.display='none';p.style.display='none';return false;}"
                + "var t=document.getElementById('" + clientId(TargetControlID) + "');if(t)t.onclick=show;"
                + "['" + clientId(OkControlID) + "','" + clientId(CancelControlID) + "'].forEach(function(i){var c=document.getElementById(i);if(c)c.onclick=hide;});"
                + (showOnLoad ? "show();" : "hide();")
                + "})();</script>");
        }
    }
}
