<%@ Page Language="C#" AutoEventWireup="true" Inherits="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.EMP_Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>User profiles</title></head>
<body>
<form id="form1" runat="server">
    <asp:TextBox ID="SearchTopic" runat="server" />
    <asp:Button ID="SearchBtn" runat="server" Text="Search" OnClick="SearchBtn_Click" />
    <div id="DivGrid" runat="server">
        <asp:GridView ID="Phonebookgrid" runat="server" OnRowEditing="Phonebookgrid_RowEditing"
            OnRowCancelingEdit="Phonebookgrid_RowCancelingEdit" OnRowUpdating="Phonebookgrid_RowUpdating" />
    </div>
    <asp:Label ID="Label1" runat="server" />
    <asp:Button ID="btnCancel" runat="server" Text="Close" OnClientClick="window.frameElement.cancelPopUp(); return false;" />
</form>
</body>
</html>
