<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Line Item Adjustment</title></head>
<body>
<h1>Line Item Adjustment</h1>
<ul>
	<li><a href="AdjustLineItem.aspx?applet=Welririx.Billing.ManageAdjustLineItemApplet">Adjust a line item</a></li>
	<li><a href="AdjustLineItem.aspx?applet=Welririx.Billing.ManageAdjustLineItemApplet&amp;arg=2">Adjust line item 2 (account 1001, bill B-1001, WATER)</a></li>
</ul>
</body>
</html>
