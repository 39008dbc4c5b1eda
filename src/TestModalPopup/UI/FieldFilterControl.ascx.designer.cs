namespace TestModalPopup.UI
{
    public partial class FieldFilterControl
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dragFilter;

        protected global::AjaxControlToolkit.TabContainer tabFilterCtl;

        protected global::AjaxControlToolkit.TabPanel tabDefaultField;

        protected global::System.Web.UI.WebControls.Table tblDefaultField;

        protected global::System.Web.UI.WebControls.Panel panelControlFilter;

        protected global::System.Web.UI.WebControls.Button cmdConfirm;

        protected global::System.Web.UI.WebControls.Button cmdClear;

        protected global::System.Web.UI.WebControls.Button cmdCancel;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
