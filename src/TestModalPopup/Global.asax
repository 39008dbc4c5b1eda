<%@ Application Language="C#" CodeBehind="Global.asax.cs" Inherits="TestModalPopup.Global" %>
