<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Account Number Popup</title></head>
<body>
<form id="form1" runat="server">
<w:GroupArea ID="gaAccount" runat="server" GroupingText="Accounts">
	Account # <w:EditBox ID="ebAccountNumber" runat="server" CommonID="Account.Number" />
	<w:Button ID="btnSearch" runat="server" Text="Search" AppletEvent="onClickSearch" />
	<w:Grid ID="grdAccount" runat="server">
		<w:GridColumn ID="gcNumber" runat="server" DataField="Account.Number" HeaderText="Account #" />
		<w:GridColumn ID="gcName" runat="server" DataField="Account.Name" HeaderText="Name" />
	</w:Grid>
</w:GroupArea>
<w:Button ID="btnSelect" runat="server" Text="Select" AppletEvent="onClickSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" AppletEvent="CloseModalView" />
</form>
</body>
</html>
