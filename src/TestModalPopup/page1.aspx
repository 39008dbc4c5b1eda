<%@ Page Title="TestModalPopup" Language="C#" MasterPageFile="~/SiteMaster.master" AutoEventWireup="true" CodeBehind="page1.aspx.cs" Inherits="TestModalPopup.page1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Button ID="cmdFind" runat="server" Text="Cerca" OnClick="cmdFind_Click" />
    <asp:GridView ID="grid" runat="server" AutoGenerateColumns="true" />
</asp:Content>
