// Stand-in for AjaxControlToolkit, which no registry here serves: only the members that
// TestModalPopup's code and markup use, written from those callers.
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
    }

    /// <summary>
    /// Renders the header of every TabPanel it holds and the content of the active one.
    /// </summary>
    [ParseChildren(false)]
    public class TabContainer : WebControl
    {
        public TabContainer() : base(HtmlTextWriterTag.Div) { }

        public int ActiveTabIndex
        {
            get { return ViewState["ActiveTabIndex"] as int? ?? 0; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            TabPanel[] tabs = Controls.OfType<TabPanel>().ToArray();
            writer.Write("<div class=\"ajax__tab_header\">");
            for (int i = 0; i < tabs.Length; i++)
                writer.Write("<span style=\"padding:2px 8px;{0}\">{1}</span>",
                    i == ActiveTabIndex ? "font-weight:bold" : "", HttpUtility.HtmlEncode(tabs[i].HeaderText));
            writer.Write("</div>");
            if (ActiveTabIndex >= 0 && ActiveTabIndex < tabs.Length)
                tabs[ActiveTabIndex].RenderControl(writer);
        }
    }

    public class TabPanel : WebControl
    {
        public TabPanel() : base(HtmlTextWriterTag.Div) { }

        public string HeaderText { get; set; }

        /// <summary>
        /// Single instance: its controls become fields of the page or user control that holds it.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (ContentTemplate != null)
                ContentTemplate.InstantiateIn(this);
        }
    }

    /// <summary>
    /// While shown, the PopupControlID panel stands centred above a background that covers the
    /// page; the state is kept in view state, so it lasts across postbacks.
    /// </summary>
    public class ModalPopupExtender : Control
    {
        public string TargetControlID { get; set; }

        public string PopupControlID { get; set; }

        /// <summary>The client ID of the element that drags the popup.</summary>
        public string PopupDragHandleControlID { get; set; }

        private bool Shown
        {
            get { return ViewState["Shown"] as bool? ?? false; }
            set { ViewState["Shown"] = value; }
        }

        private string BackgroundID { get { return ClientID + "_backgroundElement"; } }

        public void Show()
        {
            Shown = true;
        }

        public void Hide()
        {
            Shown = false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WebControl popup = (WebControl)NamingContainer.FindControl(PopupControlID);
            popup.Style["display"] = Shown ? "block" : "none";
            popup.Style["position"] = "fixed";
            popup.Style["left"] = popup.Style["top"] = "50%";
            popup.Style["transform"] = "translate(-50%,-50%)";
            popup.Style["z-index"] = "10001";

            WebControl target = NamingContainer.FindControl(TargetControlID ?? "") as WebControl;
            if (target != null)
                target.Attributes["onclick"] = string.Format(
                    "document.getElementById('{0}').style.display=document.getElementById('{1}').style.display='block';return false;",
                    BackgroundID, popup.ClientID);

            if (Shown && !string.IsNullOrEmpty(PopupDragHandleControlID))
                ScriptManager.RegisterStartupScript(this, typeof(ModalPopupExtender), ClientID + "_drag", string.Format(
                    "(function(h,p){{if(!h||!p)return;h.style.cursor='move';h.onmousedown=function(d){{" +
                    "var r=p.getBoundingClientRect(),x=d.clientX-r.left,y=d.clientY-r.top;" +
                    "p.style.transform='none';p.style.left=r.left+'px';p.style.top=r.top+'px';" +
                    "document.onmousemove=function(m){{p.style.left=(m.clientX-x)+'px';p.style.top=(m.clientY-y)+'px';return false;}};" +
                    "document.onmouseup=function(){{document.onmousemove=document.onmouseup=null;}};return false;}};}})" +
                    "(document.getElementById('{0}'),document.getElementById('{1}'));",
                    PopupDragHandleControlID, popup.ClientID), true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"{0}\" style=\"display:{1};position:fixed;left:0;top:0;width:100%;height:100%;" +
                "background-color:rgba(0,0,0,0.5);z-index:10000\"></div>", BackgroundID, Shown ? "block" : "none");
        }
    }
}
