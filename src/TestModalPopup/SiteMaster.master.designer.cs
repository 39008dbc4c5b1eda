namespace TestModalPopup
{
    public partial class SiteMaster
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::AjaxControlToolkit.ToolkitScriptManager manager;

        protected global::System.Web.UI.UpdatePanel updPanel;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;

        protected global::System.Web.UI.UpdatePanel updForm;

        protected global::System.Web.UI.WebControls.PlaceHolder placeForm;

        protected global::System.Web.UI.UpdatePanel updForm1;

        protected global::System.Web.UI.WebControls.Button hidForm;

        protected global::System.Web.UI.WebControls.Panel panel1;

        protected global::TestModalPopup.UI.ModalExtenderAutoLoad popupmodal;
    }
}
