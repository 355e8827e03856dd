<%@ Page Language="C#" Inherits="Welririx.Billing.AdjustLineItemApprovalPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Adjustment Approval Submission</title></head>
<body>
<form id="form1" runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server"><b>Adjustment Approval Submission</b></w:NavigationBar>
<w:GroupArea ID="GroupArea1" runat="server" GroupingText="Approval">
	<p><w:Label ID="lblDescription" runat="server" /></p>
	<w:TextTemplate ID="ttCommentsLink" runat="server"><w:Label ID="lblAddViewComments" runat="server" Text="Add/View Comments" /></w:TextTemplate>
	<w:UserControlContainer ID="uccComments" runat="server">
		<w:HTMLComments ID="htmlSubmissionComments" runat="server" CommonID="AdjustmentApproval.SubmissionComments.Text" Rows="4" Columns="60" />
	</w:UserControlContainer>
</w:GroupArea>
<w:Button ID="btnSubmit" runat="server" Text="Submit" AppletEvent="OnAdjustmentApprovalSubmitClick" />
<w:Button ID="btnCancel" runat="server" Text="Cancel" AppletEvent="CloseModalView" />
</form>
</body>
</html>
