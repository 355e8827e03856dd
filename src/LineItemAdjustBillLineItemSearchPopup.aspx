<%@ Page Language="C#" Inherits="Welririx.Billing.LineItemAdjustBillLineItemSearchPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Bill # / Line Item Popup</title></head>
<body>
<form id="form1" runat="server">
<w:GroupArea ID="gaBillLineItem" runat="server" GroupingText="Bill # / Line Item">
<table>
<tr><td>Bill #</td><td><w:EditBox ID="ebBillKey" runat="server" /></td>
	<td>Line Item</td><td><w:EditBox ID="ebLineItemSetupCode" runat="server" CommonID="AccountTransaction.LineItem.LineItemSetup.Code" /></td></tr>
<tr><td>Type</td><td><w:EditBox ID="ebType" runat="server" CommonID="AccountTransaction.LineItem.LineItemSetup.LineItemType.Code" /></td>
	<td>Group</td><td><w:EditBox ID="ebGroup" runat="server" CommonID="AccountTransaction.LineItem.LineItemSetup.LineItemGroup.Code" /></td></tr>
<tr><td>Service</td><td><w:EditBox ID="ebService" runat="server" CommonID="AccountTransaction.LineItem.LineItemSetup.ServiceOption.ServiceDefinition.Service" /></td></tr>
</table>
<w:Button ID="btnSearch" runat="server" Text="Search" AppletEvent="onClickSearch" />
<w:Button ID="btnClear" runat="server" Text="Clear" AppletEvent="DefaultClearRule" />
<w:Grid ID="grdLineItemSetup" runat="server">
	<w:GridColumn ID="gcBillKey" runat="server" HeaderText="Bill Key" />
	<w:GridColumn ID="gcBillNumber" runat="server" HeaderText="Bill #" />
	<w:GridColumn ID="gcLineItem" runat="server" HeaderText="Line Item" />
	<w:GridColumn ID="gcLineItemType" runat="server" HeaderText="Type" />
	<w:GridColumn ID="gcLineItemGroup" runat="server" HeaderText="Group" />
	<w:GridColumn ID="gcService" runat="server" HeaderText="Service" />
	<w:GridColumn ID="gcValue" runat="server" HeaderText="Value" />
	<w:GridColumn ID="gcBillAmt" runat="server" HeaderText="Bill Amount" />
	<w:GridColumn ID="gcLineItemKey" runat="server" HeaderText="Line Item Key" />
</w:Grid>
</w:GroupArea>
<w:Button ID="btnSelect" runat="server" Text="Select" AppletEvent="onClickSelect" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" AppletEvent="CloseModalView" />
</form>
</body>
</html>
