<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="FieldFilterControl.ascx.cs" Inherits="TestModalPopup.UI.FieldFilterControl" %>
<div id="dragFilter" runat="server">Filtro</div>
<ajax:TabContainer ID="tabFilterCtl" runat="server">
    <ajax:TabPanel ID="tabDefaultField" runat="server" HeaderText="Campi">
        <ContentTemplate>
            <asp:Table ID="tblDefaultField" runat="server" />
        </ContentTemplate>
    </ajax:TabPanel>
</ajax:TabContainer>
<asp:Panel ID="panelControlFilter" runat="server">
    <asp:Button ID="cmdConfirm" runat="server" Text="Conferma" OnClick="cmdConfirm_Click" />
    <asp:Button ID="cmdClear" runat="server" Text="Pulisci" OnClick="cmdClear_Click" />
    <asp:Button ID="cmdCancel" runat="server" Text="Annulla" OnClick="cmdCancel_Click" />
    <asp:Button ID="Button1" runat="server" Text="Test" OnClick="Button1_OnClick" />
</asp:Panel>
