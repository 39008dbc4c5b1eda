namespace TestModalPopup
{
    public partial class page1
    {
        protected global::System.Web.UI.WebControls.Button cmdFind;

        protected global::System.Web.UI.WebControls.GridView grid;
    }
}
