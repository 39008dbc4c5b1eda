/*
 * Defines the contract between a modal popup and the user control loaded into it, and a master
 * page that exposes the popup extender, the panel that hosts the control and the update panel to
 * refresh. A loaded form reports how it was closed through CloseArgs; FieldFilterControl sets it
 * to a CloseWithClearEventArgs naming Cancel, Clear or Confirm, which the extender passes on to
 * its Close handlers.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using TestModalPopup.UI;

namespace TestModalPopup
{
    public enum ButtonChoiceWithClear
    {
        Cancel,
        Clear,
        Confirm
    }

    public class CloseWithClearEventArgs : EventArgs
    {
        public ButtonChoiceWithClear ButtonPressed { get; set; }

        public CloseWithClearEventArgs(ButtonChoiceWithClear button)
        {
            ButtonPressed = button;
        }
    }

    public interface IModalForm
    {
        string DragId { get; }
        string ControlID { get; }
        EventArgs CloseArgs { get; set; }
        void InitParameters(Object param);
    }

    public interface IMasterPage
    {
        ModalExtenderAutoLoad PopupExtender { get; }
        Panel PanelForm { get; }
        UpdatePanel UpdatePanelForm1 { get; }
    }

    public partial class SiteMaster : MasterPage, IMasterPage
    {
        public ModalExtenderAutoLoad PopupExtender
        {
            get { return popupmodal; }
        }

        public Panel PanelForm
        {
            get { return panel1; }
        }

        public UpdatePanel UpdatePanelForm1
        {
            get { return updForm1; }
        }

        /// <summary>
        /// Not part of IMasterPage; page1 casts Master to SiteMaster to reach it and refresh the
        /// grid's update panel.
        /// </summary>
        public UpdatePanel UpdatePanelupdPanel
        {
            get { return updPanel; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}
