<%@ Page Language="C#" AutoEventWireup="true" Inherits="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.Dialog" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Phone book</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="GridPanel" runat="server">
<ContentTemplate>
    <asp:TextBox ID="SearchTopic" runat="server" />
    <asp:Button ID="SearchBtn" runat="server" Text="Search" OnClick="SearchBtn_Click" />
    <div id="DivGrid" runat="server" visible="false">
        <asp:GridView ID="Phonebookgrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" ShowFooter="true" AllowPaging="true"
            OnRowEditing="Phonebookgrid_RowEditing" OnRowCancelingEdit="Phonebookgrid_RowCancelingEdit" OnRowUpdating="Phonebookgrid_RowUpdating"
            OnRowDeleting="Phonebookgrid_RowDeleting" OnRowCommand="Phonebookgrid_RowCommand" OnPageIndexChanging="Phonebookgrid_PageIndexChanging">
            <Columns>
                <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblId" runat="server" Text='<%# Eval("ID") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Title"><ItemTemplate><%# Eval("Title") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtTopic" runat="server" Text='<%# Eval("Title") %>' /></EditItemTemplate><FooterTemplate><asp:TextBox ID="txtNewTopic" runat="server" /></FooterTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Contact name"><ItemTemplate><%# Eval("ContactName") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtName" runat="server" Text='<%# Eval("ContactName") %>' /></EditItemTemplate><FooterTemplate><asp:TextBox ID="txtNewName" runat="server" /></FooterTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Contact number"><ItemTemplate><%# Eval("ContactNumber") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtNumber" runat="server" Text='<%# Eval("ContactNumber") %>' /></EditItemTemplate><FooterTemplate><asp:TextBox ID="txtNewNumber" runat="server" /></FooterTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Location"><ItemTemplate><%# Eval("Location") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtLocation" runat="server" Text='<%# Eval("Location") %>' /></EditItemTemplate><FooterTemplate><asp:TextBox ID="txtNewLocation" runat="server" /></FooterTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Notes"><ItemTemplate><%# Eval("Notes") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtNotes" runat="server" Text='<%# Eval("Notes") %>' /></EditItemTemplate><FooterTemplate><asp:TextBox ID="txtNewNotes" runat="server" /></FooterTemplate></asp:TemplateField>
                <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
                <asp:TemplateField><FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" CommandName="Insert" Text="Insert" /> <asp:LinkButton ID="lnkCancel2" runat="server" CommandName="Cancel2" Text="Cancel" /></FooterTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="divadd" runat="server" Visible="false"><asp:LinkButton ID="lnkAdd" runat="server" Text="Add" OnClick="lnkAdd_Click" /></asp:Panel>
    </div>
    <asp:Label ID="Label1" runat="server" />
</ContentTemplate>
</asp:UpdatePanel>
<asp:Button ID="btnCancel" runat="server" Text="Close" OnClientClick="window.frameElement.cancelPopUp(); return false;" />
</form>
</body>
</html>
