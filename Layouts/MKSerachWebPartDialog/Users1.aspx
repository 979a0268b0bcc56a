<%@ Page Language="C#" AutoEventWireup="true" Inherits="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.Users1" %>
<!DOCTYPE html>
<html>
<head runat="server">
<title>Employees</title>
<script type="text/javascript">
    // Offers the names that Phonebookhandler.ashx suggests in the alternate-contact box of the grid's edit row.
    function example(rowIndex) {
        var grid = document.getElementById('Phonebookgrid');
        var box = grid && grid.rows[rowIndex + 1] && grid.rows[rowIndex + 1].cells[6].getElementsByTagName('input')[0];
        if (!box) {
            setTimeout(function () { example(rowIndex); }, 100);
            return;
        }
        box.setAttribute('list', 'names');
        box.setAttribute('autocomplete', 'off');
        box.oninput = function () {
            var request = new XMLHttpRequest();
            request.onload = function () {
                var names = document.getElementById('names');
                names.innerHTML = '';
                (request.responseText ? JSON.parse(request.responseText) : []).forEach(function (name) {
                    var option = document.createElement('option');
                    option.value = name;
                    names.appendChild(option);
                });
            };
            request.open('GET', 'Phonebookhandler.ashx?term=' + encodeURIComponent(box.value.split(' ')[0]));
            request.send();
        };
    }
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<datalist id="names"></datalist>
<asp:UpdatePanel ID="GridPanel" runat="server">
<ContentTemplate>
    <asp:TextBox ID="SearchTopic" runat="server" />
    <asp:Button ID="SearchBtn" runat="server" Text="Search" OnClick="SearchBtn_Click" />
    <div id="DivGrid" runat="server" visible="false">
        <asp:GridView ID="Phonebookgrid" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnRowEditing="Phonebookgrid_RowEditing" OnRowCancelingEdit="Phonebookgrid_RowCancelingEdit" OnRowUpdating="Phonebookgrid_RowUpdating"
            OnPageIndexChanging="Phonebookgrid_PageIndexChanging">
            <Columns>
                <asp:TemplateField HeaderText="HRID"><ItemTemplate><asp:Label ID="lblId" runat="server" Text='<%# Eval("employeeID") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="FirstName" HeaderText="First name" ReadOnly="true" />
                <asp:BoundField DataField="LastName" HeaderText="Last name" ReadOnly="true" />
                <asp:TemplateField HeaderText="Workstation"><ItemTemplate><%# Eval("Workstation") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtWorkstation" runat="server" Text='<%# Eval("Workstation") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Business phone"><ItemTemplate><%# Eval("BusinessPhone") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtBusinessPhone" runat="server" Text='<%# Eval("BusinessPhone") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Mobile phone"><ItemTemplate><%# Eval("WorkMobilePhone") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtMobilePhone" runat="server" Text='<%# Eval("WorkMobilePhone") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Alternate contact"><ItemTemplate><%# Eval("AlternateContact") %></ItemTemplate><EditItemTemplate> <asp:TextBox ID="txtAlternateContact" runat="server" Text='<%# Eval("AlternateContact") %>' /></EditItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="Account"><ItemTemplate><asp:Label ID="lbAccountName" runat="server" Text='<%# Eval("AccountName") %>' /></ItemTemplate></asp:TemplateField>
                <asp:CommandField ShowEditButton="true" />
            </Columns>
        </asp:GridView>
    </div>
    <asp:Label ID="Label1" runat="server" />
</ContentTemplate>
</asp:UpdatePanel>
<asp:Button ID="btnCancel" runat="server" Text="Close" OnClientClick="window.frameElement.cancelPopUp(); return false;" />
</form>
</body>
</html>
