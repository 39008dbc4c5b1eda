/*
 * Modal popup extender that loads a user control from a path into the master page's panel and
 * keeps the path, parameters, form and Close handler in session, so the popup is rebuilt on every
 * request until it is hidden. A caller sets Path, and optionally calls SetParameters and adds a
 * Close handler, then calls Show. OnInit reloads the control on later postbacks while Path is
 * non-empty. Hide clears that state, empties the panel and raises Close with the form's CloseArgs.
 */
using System;
using System.Web.UI;
using AjaxControlToolkit;
using System.Drawing;

namespace TestModalPopup.UI
{
    public class ModalExtenderAutoLoad : ModalPopupExtender
    {
        /// <summary>
        /// Hides the base Close; Show also keeps a handler in session, because a handler added on
        /// one request is gone on the next.
        /// </summary>
        public new event EventHandler<EventArgs> Close;

        public Color PanelColor
        {
            get { return Page.Session["PanelColorAutoLoad"] as Color? ?? Color.White; }
            set { Page.Session["PanelColorAutoLoad"] = value; }
        }

        private EventHandler<EventArgs> CloseEvent
        {
            get { return Page.Session["CloseEvent"] as EventHandler<EventArgs>; }
            set { Page.Session["CloseEvent"] = value; }
        }

        /// <summary>
        /// The control instance loaded by the latest Show; Hide reads its CloseArgs.
        /// </summary>
        private IModalForm Form
        {
            get { return Page.Session["FormAutoLoadPath"] as IModalForm; }
            set { Page.Session["FormAutoLoadPath"] = value; }
        }

        private Object Parameters
        {
            get { return Page.Session["ParametersLoadPath"]; }
            set { Page.Session["ParametersLoadPath"] = value; }
        }

        public string Path
        {
            get { return Page.Session["PopupExtenderAutoLoadPath"] as string ?? ""; }
            set { Page.Session["PopupExtenderAutoLoadPath"] = value; }
        }

        /// <summary>
        /// A non-postback request clears Path and Parameters, so a popup left open in session does
        /// not reappear; the panel is emptied before Show adds the control again.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!Page.IsPostBack)
                ClearParam();
            RemoveControl();
            if (!Path.IsNullOrEmpty()) Show();
        }

        protected virtual void OnClose(Object sender, EventArgs e)
        {
            if (Close != null)
                Close(this, e);
        }

        private void ClearParam()
        {
            Path = "";
            Parameters = null;
        }

        public new void Hide()
        {
            ClearParam();
            base.Hide();
            RemoveControl();

            // Null CloseArgs are passed on as EventArgs.Empty.
            OnClose(this, Form.CloseArgs ?? EventArgs.Empty);

            Form = null;
            CloseEvent = null;
        }

        public void HideTEST()
        {
            ClearParam();
            base.Hide();
            RemoveControl();

            Form = null;
            CloseEvent = null;
        }

        private void RemoveControl()
        {
            IMasterPage mpg = this.Page.Master as IMasterPage;
            if (mpg != null)
            {
                mpg.PanelForm.Controls.Clear();
            }
        }

        public void SetParameters<T>(T param) where T : class
        {
            Parameters = param;
        }

        public new void Show()
        {
            // A handler added on this request replaces the stored one; with none, the stored one
            // is reattached, so a Close added on the Find request still fires on a later
            // postback's Hide.
            if (Close != null)
                CloseEvent = Close;
            else if (CloseEvent != null)
                Close += CloseEvent;

            // A control that does not implement IModalForm casts to null and throws below.
            Form = Page.LoadControl(Path) as IModalForm;
            if (Form == null) throw new Exception("Il controllo non deriva dall'interfaccia IModalForm");

            if (Parameters != null) Form.InitParameters(Parameters);

            Control ctrForm = (Control)Form;
            // ValidString falls back to AutoLoadControl when ControlID is null or empty.
            ctrForm.ID = Form.ControlID.ValidString("AutoLoadControl");

            IMasterPage mpg = Page.Master as IMasterPage;
            if (mpg == null) throw new Exception("La MasterPage non deriva dall'interfaccia IMasterPage");

            mpg.PanelForm.Controls.Add(ctrForm);
            mpg.PanelForm.BackColor = PanelColor;
            mpg.UpdatePanelForm1.Update();
            if (!Form.DragId.IsNullOrEmpty())
                mpg.PopupExtender.PopupDragHandleControlID = Form.DragId;
            
            base.Show();
        }
    }
}
