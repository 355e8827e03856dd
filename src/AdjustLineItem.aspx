<%@ Page Language="C#" Inherits="Welririx.Billing.AdjustLineItem" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Line Item Adjustment</title></head>
<body>
<form id="form1" runat="server">
<w:GroupArea ID="gaLineItemAdjustmentInformation" runat="server" GroupingText="Line Item Adjustment Information">
<table>
<tr><td>Account #</td><td><w:EditBox ID="ebAccountNumber" runat="server" CommonID="Adjustment.Account.Number" AppletEvent="OnChangeAccountNumber" PopupEvent="OnClickAccountNumberPopupSelect" Required="true" /></td></tr>
<tr><td>Bill #</td><td><w:EditBox ID="ebBillNumber" runat="server" AppletEvent="OnChangeBillNumber" PopupEvent="OnClickBillNumberPopup" Required="true" /></td></tr>
<tr><td>Line Item</td><td><w:EditBox ID="ebLineItem" runat="server" CommonID="Adjustment.LineItem.LineItemSetup.Code" AppletEvent="OnChangeLineItem" PopupEvent="OnClickLineItemPopup" Required="true" /></td></tr>
<tr><td>Designator</td><td><w:DropDownBox ID="ddbTransactionDesignator" runat="server" AppletEvent="OnSelectDesignator" /></td></tr>
<tr><td>Maximum Adjustment</td><td><w:EditBox ID="ebMaxAdjAmount" runat="server" ReadOnly="true" /></td></tr>
<tr><td>Adjusted By</td><td><w:EditBox ID="ebAdjustedBy" runat="server" CommonID="Adjustment.AdjustedBy.EmployeeID" AppletEvent="OnChangeAdjustedBy" Required="true" />
	<w:EditBox ID="ebAdjustedByName" runat="server" CommonID="Adjustment.AdjustedBy.Name" ReadOnly="true" /></td></tr>
<tr><td>Date</td><td><w:EditBox ID="ebAdjustmentDateTime" runat="server" CommonID="Adjustment.AdjustmentDateTime" /></td></tr>
<tr><td>Adjustment Type</td><td><w:EditBox ID="ebAdjustmentType" runat="server" CommonID="Adjustment.AdjustmentTypeSetup.Code" PopupEvent="OnClickAdjustmentTypePopup" Required="true" />
	<w:EditBox ID="ebAdjustmentTypeDescription" runat="server" CommonID="Adjustment.AdjustmentTypeSetup.Description" ReadOnly="true" /></td></tr>
<tr><td>Amount</td><td><w:EditBox ID="ebAmount" runat="server" CommonID="Adjustment.Amount" AppletEvent="OnChangeAmount" Required="true" /></td></tr>
<tr><td>Reason</td><td><w:EditBox ID="ebReason" runat="server" CommonID="Adjustment.Reason.Code" AppletEvent="OnChangeReason" />
	<w:EditBox ID="ebReasonDesc" runat="server" CommonID="Adjustment.Reason.Description" ReadOnly="true" /></td></tr>
<tr><td>Priority</td><td><w:EditBox ID="ebPriority" runat="server" CommonID="Adjustment.Priority.Code" AppletEvent="OnChangePriority" PopupEvent="OnClickPriorityPopup" />
	<w:EditBox ID="ebPriorityDescription" runat="server" CommonID="Adjustment.Priority.Description" ReadOnly="true" /></td></tr>
</table>
</w:GroupArea>
<w:GroupArea ID="gaComments" runat="server" GroupingText="Comments">
	<w:HTMLComments ID="htmlComments" runat="server" CommonID="Adjustment.Comments.Text" Rows="4" Columns="60" />
</w:GroupArea>
<w:Button ID="btnSave" runat="server" Text="Save" AppletEvent="OnClickAdjustLineItem" />
<w:Button ID="btnClear" runat="server" Text="Clear" AppletEvent="OnClickClear" />
</form>
</body>
</html>
