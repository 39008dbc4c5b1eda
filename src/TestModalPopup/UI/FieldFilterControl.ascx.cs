/*
 * Popup filter form that builds one input row per kept column of the caller's column list and
 * turns the entered values into a DataView row-filter expression. ColumnsArchive must be set
 * before OnLoad, which rebuilds the dynamic rows on each postback; the extender sets it by calling
 * InitParameters before it adds the control. Confirm saves the inputs in session and writes the
 * built condition into the page's WhereCondition, and Clear empties both. Cancel, Clear and
 * Confirm each call OnClose, which hides the popup through the master's extender so that it raises
 * Close with CloseArgs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.UI;
using TestModalPopup;
using System.Web.UI.WebControls;

namespace TestModalPopup.UI
{
    public partial class FieldFilterControl : System.Web.UI.UserControl, IModalForm
    {
        /// <summary>
        /// When false, columns whose names start with SYS_ get no row and no clause; see HasRow.
        /// </summary>
        public bool SearchInSystemField { get; set; }

        /// <summary>
        /// Read by the extender's Hide, which passes it to the Close handlers; OnClose sets it just
        /// before hiding.
        /// </summary>
        public EventArgs CloseArgs { get; set; }

        /// <summary>
        /// The hosting page as IFilterForm, or null when the page does not implement it; reset on
        /// every load.
        /// </summary>
        private IFilterForm Form { get; set; }

        public List<ColumnItem> ColumnsArchive { get; set; }

        /// <summary>
        /// The extender gives the loaded control this fixed ID, so its child control IDs stay the
        /// same across requests and the saved values can be found again by ID.
        /// </summary>
        public string ControlID { get { return "FormFilter"; } }

        /// <summary>
        /// Client ID of the drag element; the extender makes it the popup's drag handle.
        /// </summary>
        public string DragId { get { return dragFilter.ClientID; } }
       
        private struct FieldValueItem
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
       
        /// <summary>
        /// Inputs saved on Confirm and keyed by control ID, kept in session so they refill the rows
        /// when the popup is rebuilt; null before any Confirm and after Clear.
        /// </summary>
        private List<FieldValueItem> FieldValue
        {
            get { return (List<FieldValueItem>)this.Page.Session["FieldValue"]; }
            set { this.Page.Session["FieldValue"] = value; }
        }
        
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ScriptManager sm = ScriptManager.GetCurrent(this.Page);
            // These two buttons post back asynchronously inside the update panel instead of
            // reloading the whole page.
            sm.RegisterAsyncPostBackControl(this.cmdConfirm);
            sm.RegisterAsyncPostBackControl(this.cmdCancel);

            Form = this.Page as IFilterForm;

            
            // The control is first loaded during the page's Find postback, so rows are built on
            // that request and again on every later postback, because dynamically added controls
            // are not recreated by ASP.NET; only tab index 0 has rows.
            if (IsPostBack)
            {
                int indexTab = tabFilterCtl.ActiveTabIndex;
                switch (indexTab)
                {
                    case 0:
                        CreateTableDefaultField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets CloseArgs before hiding, because the extender's Hide reads it to call the Close
        /// handlers. Hide also removes this control from the panel.
        /// </summary>
        public void OnClose(EventArgs e)
        {
            CloseArgs = e;

            ModalExtenderAutoLoad popup = ((IMasterPage)this.Page.Master).PopupExtender;
            popup.Hide();
        }

        public void InitParameters(object param)
        {
            // Anything other than a ParamFilter, including null, leaves the current settings
            // unchanged.
            ParamFilter p = param as ParamFilter;
            if (p != null)
            {
                ColumnsArchive = p.ColumnsArchive;
                SearchInSystemField = p.SearchInSystemField;
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            OnClose(new CloseWithClearEventArgs( ButtonChoiceWithClear.Cancel));
        }

        protected void cmdClear_Click(object sender, EventArgs e)
        {
            // Clearing both the condition and the saved inputs makes the rebuilt rows empty and,
            // once the page refills, the grid unfiltered.
            Form.WhereCondition = "";
            FieldValue = null;
            OnClose(new CloseWithClearEventArgs( ButtonChoiceWithClear.Clear));
        }

        protected void cmdConfirm_Click(object sender, EventArgs e)
        {
            // With no IFilterForm page, nothing is saved or built, but the popup still closes with
            // Confirm.
            if (this.Form != null)
            {
                // Saved first so the same inputs come back if the popup is reopened; both steps
                // read the rows in the same index order.
                SaveValuesDefaultField();              
                Form.WhereCondition = CreateConditionDefaultField();
            }
            OnClose(new CloseWithClearEventArgs(ButtonChoiceWithClear.Confirm));
        }
                
        /// <summary>
        /// Appends one clause per filled input, each ending in " AND ", then cuts the last
        /// separator. E.g. Id "2" and Nome "Ma" give "[Id] = 2 AND [Nome] LIKE '%Ma%'".
        /// </summary>
        private string CreateConditionDefaultField()
        {
            string condition = "";
            // Row i matches the i-th column that CreateTableDefaultField did not skip.
            List<ColumnItem> columns = ColumnsArchive.FindAll(HasRow);
            for (int i = 0; i < tblDefaultField.Rows.Count; i++)
            {
                // An exception in one row, for example a control of an unexpected type, only drops
                // that row's clause; the other rows still apply.
                try
                {
                    Type dType = columns[i].DataType;
                    string column = columns[i].Name;
                    TableRow r = tblDefaultField.Rows[i];
                    if (dType == typeof(bool))
                    {
                        RadioButtonList opt = r.Cells[1].Controls[0] as RadioButtonList;
                        // "-1" is the Ignora choice, so that column adds no clause; otherwise the
                        // bool is appended as True or False.
                        if (opt.SelectedValue != "-1")
                        {
                            bool v = opt.SelectedValue == "1";
                            condition += "[" + column + "] = " + v + " AND ";
                        }
                    }
                    else if (dType == typeof(int))
                    {
                        TextBox t = r.Cells[1].Controls[0] as TextBox;
                        int n;
                        // Text that does not parse as an int, such as "abc", adds no clause.
                        if (!t.Text.IsNullOrEmpty() && int.TryParse(t.Text, out n))
                            condition += "[" + column + "] = " + n + " AND ";
                    }
                    else
                    {
                        TextBox t = r.Cells[1].Controls[0] as TextBox;
                        // Typed text is matched literally: LIKE's wildcards and brackets are bracketed.
                        if (!t.Text.IsNullOrEmpty())
                            condition += "[" + column + "] LIKE '%" + Regex.Replace(t.Text, @"[\[\]*%]", "[$0]").Replace("'", "''") + "%' AND ";
                    }
                }
                catch (Exception) { }
            }
            // Every clause ends in " AND ", so the last one found is the trailing separator; with
            // no clauses the empty string is returned as it is.
            int posLastAnd = condition.LastIndexOf(" AND "); 
            return posLastAnd >= 0 ? condition.Substring(0, posLastAnd) : condition;
        }
        
        /// <summary>
        /// Appends a label cell and an input cell for each kept column: a three-choice radio list
        /// for bool and a text box for any other type. Control IDs are the column name prefixed
        /// with lbl, opt or txt, which FillDefaultField and the saved values depend on.
        /// </summary>
        private void CreateTableDefaultField()
        {
            foreach (ColumnItem item in ColumnsArchive)
            {
                // Skipped columns produce no row, so row i is the i-th column that HasRow keeps.
                if (!HasRow(item))
                    continue;

                TableRow r = new TableRow();

                TableCell cLbl = new TableCell();
                cLbl.ID = "cellLBL" + item.Name;
                cLbl.CssClass = "headerGrid";
                cLbl.Width = Unit.Percentage(20);
                cLbl.Controls.Add(new Label() { ID = "lbl" + item.Name, Text = item.Name,SkinID="StandardLabel" });

                r.Cells.Add(cLbl);

                if (item.DataType == typeof(bool))
                {
                    TableCell cOpt = new TableCell();
                    cOpt.ID = "cellOPT" + item.Name;
                    RadioButtonList opt = new RadioButtonList();
                    opt.RepeatDirection = RepeatDirection.Horizontal;
                    opt.ID = "opt" + item.Name;
                    opt.Items.Add(new ListItem("Ignora", "-1"));
                    opt.Items.Add(new ListItem("Si", "1"));
                    opt.Items.Add(new ListItem("No", "0"));
                    // Starts on Ignora ("-1"), so a new bool row adds no clause until it is
                    // changed.
                    opt.SelectedIndex = 0;
                    cOpt.Controls.Add(opt);

                    r.Cells.Add(cOpt);
                }
                else
                {
                    TableCell cTxt = new TableCell();
                    cTxt.ID = "cellTXT" + item.Name;
                    TextBox t = new TextBox();
                    t.ID = "txt" + item.Name;
                    if (item.DataType == typeof(string))
                    {
                        // Only string columns get a set width: 98% when the browser name contains
                        // IE, 100% otherwise.
                        int wP = Request.Browser.Browser.Contains("IE") ? 98 : 100;
                        t.Width = Unit.Percentage(wP);
                    }
                    cTxt.Controls.Add(t);

                    r.Cells.Add(cTxt);
                }

                tblDefaultField.Rows.Add(r);
            }
            // Runs after all rows are added, because it looks the controls up by ID.
            FillDefaultField();
        }

        /// <summary>
        /// Whether a column gets an input row; the rows' readers use it to match row i to a column.
        /// </summary>
        private bool HasRow(ColumnItem item)
        {
            return SearchInSystemField || !item.Name.StartsWith("SYS_");
        }

        /// <summary>
        /// Puts each saved value back into the control with the saved ID.
        /// </summary>
        private void FillDefaultField()
        {
            if (FieldValue != null)
            {
                Control fil;
                foreach (FieldValueItem item in FieldValue)
                {
                    fil = tblDefaultField.FindControl(item.Name);
                    // A value saved for a column that has no row now is not restored.
                    if (fil == null) continue;
                    // The opt prefix set in CreateTableDefaultField marks a radio list; any other
                    // saved ID is a text box.
                    if (item.Name.StartsWith("opt"))
                        (fil as RadioButtonList).SelectedValue = item.Value;
                    else
                        (fil as TextBox).Text = item.Value;
                }
            }
        }

        /// <summary>
        /// Keeps bool rows not on Ignora and text boxes with any non-empty text, even text that is
        /// not a valid int. The whole list is replaced, so inputs emptied since the last Confirm
        /// are dropped.
        /// </summary>
        private void SaveValuesDefaultField()
        {
            List<FieldValueItem> values = new List<FieldValueItem>();
            List<ColumnItem> columns = ColumnsArchive.FindAll(HasRow);

            for (int i = 0; i < tblDefaultField.Rows.Count; i++)
            {
                Type dType = columns[i].DataType;
                TableRow r = tblDefaultField.Rows[i];
                if (dType == typeof(bool))
                {
                    RadioButtonList opt = r.Cells[1].Controls[0] as RadioButtonList;
                    if (opt.SelectedValue != "-1")
                    {
                        values.Add(new FieldValueItem() { Name = opt.ID, Value = opt.SelectedValue });
                    }
                }
                else
                {
                    TextBox t = r.Cells[1].Controls[0] as TextBox;
                    if (!t.Text.IsNullOrEmpty())
                        values.Add(new FieldValueItem() { Name = t.ID, Value = t.Text });
                }
            }
            FieldValue = values;
        }



        /// <summary>
        /// Refreshes the host page's grid, then hides through HideTEST, which unlike Hide raises no
        /// Close event and does not read CloseArgs. The casts mean it works only on page1 under
        /// SiteMaster.
        /// </summary>
        protected void Button1_OnClick(object sender, EventArgs e)
        {
            ((page1)Page).FillGridView();
            ((SiteMaster)Page.Master).PopupExtender.HideTEST();
        }    
    }
}
