<%@ Page Language="C#" AutoEventWireup="true" Inherits="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.AreYouSure" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Are you sure?</title></head>
<body>
<form id="form1" runat="server">
    <p>Are you sure?</p>
    <asp:Button ID="BtnSubmit" runat="server" Text="Submit" OnClick="BtnSubmit_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClientClick="window.frameElement.cancelPopUp(); return false;" />
</form>
</body>
</html>
