<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Line Item Search</title></head>
<body>
<form id="form1" runat="server">
<w:GroupArea ID="gaLineItemSetup" runat="server" GroupingText="Line Item Setups">
	Code <w:EditBox ID="ebCode" runat="server" CommonID="LineItemSetup.Code" />
	<w:Button ID="btnSearch" runat="server" Text="Search" AppletEvent="onClickSearch" />
	<w:Grid ID="grdLineItemSetup" runat="server">
		<w:GridColumn ID="gcCode" runat="server" DataField="LineItemSetup.Code" HeaderText="Code" />
		<w:GridColumn ID="gcDescription" runat="server" DataField="LineItemSetup.Description" HeaderText="Description" />
	</w:Grid>
</w:GroupArea>
<w:Button ID="btnSelect" runat="server" Text="Select" AppletEvent="onClickSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" AppletEvent="CloseModalView" />
</form>
</body>
</html>
