/*
 * Sample page that binds a grid to three fixed rows and opens the filter popup on Find. The rows,
 * the column list and the filter condition live in session: the first request fills them, and the
 * popup's Confirm writes WhereCondition. FillGridView rebuilds a DataTable from the rows and
 * applies the condition as a DataView row filter. The Close handler refills the grid after Confirm
 * or Clear but not after Cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TestModalPopup.UI;

namespace TestModalPopup
{
    public interface IFilterForm
    {
        string WhereCondition { get; set; }
    }
    
    public partial class page1 : System.Web.UI.Page, IFilterForm
    {
        struct GridValues
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public string Cognome { get; set; }
        }

        /// <summary>
        /// Set only on the first request; later postbacks read the rows back from session.
        /// </summary>
        private List<GridValues> m_values { get { return Session["m_values"] as List<GridValues>; } set { Session["m_values"] = value; } }

        public string WhereCondition
        {
            get { return Session["WhereCondition"] as string ?? ""; }
            set { Session["WhereCondition"] = value; }
        }

        private List<ColumnItem> ColumnsArchive
        {
            get { return (List<ColumnItem>)this.Page.Session["ColumnsArchive"]; }
            set { this.Page.Session["ColumnsArchive"] = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!IsPostBack)
            {
                m_values = new List<GridValues>()
                {
                    new GridValues {Id=1,Nome="Mario",Cognome="Rossi"},
                    new GridValues {Id=2,Nome="Marco",Cognome="Verdi"},
                    new GridValues {Id=3,Nome="Gianni",Cognome="Bianchi"},
                };
                grid.DataSource = m_values;
                grid.DataBind();

                // The order must match the positional values FillGridView adds to each row: Id,
                // Nome, Cognome.
                ColumnsArchive = new List<ColumnItem>()
                {
                    new ColumnItem(){Name="Id",DataType=typeof(int)},
                    new ColumnItem(){Name="Nome",DataType=typeof(string)},
                    new ColumnItem(){Name="Cognome",DataType=typeof(string)}
                };
            }
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);


        }

        protected void cmdFind_Click(object sender, System.EventArgs e)
        {
            // With no columns the popup is not opened.
            if (ColumnsArchive != null && ColumnsArchive.Count() >= 1)
            {
                ModalExtenderAutoLoad popup = ((IMasterPage)this.Page.Master).PopupExtender;
                // Path and parameters go to session, so the extender reloads this control with
                // these columns on later postbacks until it is hidden.
                popup.Path = "/UI/FieldFilterControl.ascx";
                popup.SetParameters(new ParamFilter() { ColumnsArchive = ColumnsArchive });
                // This handler is added on this request only; the extender stores it in session to
                // raise it on a later Hide, so it refills the page of that request, the caller's.
                popup.Close += delegate(object caller, EventArgs args)
                {
                    var r = args as CloseWithClearEventArgs;
                    // Cancel matches no case and leaves the grid as it is.
                    switch (r.ButtonPressed)
                    {
                        case ButtonChoiceWithClear.Confirm:
                        case ButtonChoiceWithClear.Clear:
                            ((page1)((ModalExtenderAutoLoad)caller).Page).FillGridView();
                            break;
                    }
                };
                popup.Show();

            }
        }

        public void FillGridView()
        {
            DataTable table = new DataTable();
            // Columns take their declared types, so the row filter compares Id as an int and the
            // names as text.
            foreach (ColumnItem c in ColumnsArchive) table.Columns.Add(c.Name, c.DataType);
            foreach (GridValues v in m_values) table.Rows.Add(v.Id, v.Nome, v.Cognome);
            // An empty WhereCondition applies no filter; "[Nome] LIKE '%Ma%'" keeps Mario and
            // Marco and drops Gianni.
            grid.DataSource = new DataView(table) { RowFilter = WhereCondition };
            grid.DataBind();
            ((SiteMaster)this.Master).UpdatePanelupdPanel.Update();
        }
    }

    /// <summary>
    /// DataType picks the input in the filter form: bool gives radio buttons, int a parsed number,
    /// and any other type a LIKE match on the bracketed Name.
    /// </summary>
    public struct ColumnItem
    {
        public string Name { get; set; }
        public Type DataType { get; set; }
    }

    /// <summary>
    /// page1 sets only ColumnsArchive, so SearchInSystemField stays false and SYS_ columns get no
    /// row.
    /// </summary>
    public class ParamFilter
    {
        public bool SearchInSystemField { get; set; }
        public List<ColumnItem> ColumnsArchive { get; set; }
    }
}
