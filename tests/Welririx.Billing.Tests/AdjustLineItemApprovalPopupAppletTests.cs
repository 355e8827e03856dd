/*
 * Tests that drive the adjustment screen through its confirmation on line item WATER of account
 * 1001, bill B-1001, and then check whether the approval popup comes to the top. Each test calls
 * Adjust, then reads the popup's description label or the message box, and the rows of the
 * temporary data file.
 */
namespace Welririx.Billing.Tests
{
	using Xunit;

	public class AdjustLineItemApprovalPopupAppletTests : AppletTest
	{
		/// <summary>
		/// Confirms an adjustment of the type and amount on line item WATER.
		/// </summary>
		private void Adjust(string p_sType, string p_sAmount)
		{
			FillLineItem("1001", "B-1001", "WATER");
			Post("OnClickAdjustLineItem", "ddbTransactionDesignator", "PRINCIPAL", "ebAdjustmentType", p_sType, "ebAmount", p_sAmount);
			// Yes confirms the box raised by the adjust click, and the applet then on top gets its
			// first load with a live lblDescription label.
			Answer("Yes");
		}

		[Fact]
		public void AdjustmentOverTheLimitIsSubmittedForApproval()
		{
			// The count taken first lets the last check show that submitting for approval added no
			// AccountTransaction row.
			int transactions = Rows("AccountTransaction").Count;
			Adjust("ADJCR", "150");

			Assert.IsType<AdjustLineItemApprovalPopupApplet>(Top);
			// The pattern takes the amount with or without parentheses and with one optional
			// character before it, so both "150.00" and "($150.00)" match.
			Assert.Matches(@"^This \(?.?150\.00\)? credit account adjustment of type ADJCR - Adjustment credit \(Credit\) needs Supervisor approval\.$", (string)Value("lblDescription"));

			Post("OnAdjustmentApprovalSubmitClick", "htmlSubmissionComments", "Customer complaint");
			Assert.IsType<ManageAdjustLineItemApplet>(Top);
			Assert.Equal("The adjustment was submitted for approval.", Top.MessageBox.Text);
			// Both the approval row and the adjustment row are left at Status 0, not the 1 that a
			// completed adjustment gets in the screen's own tests.
			Assert.Equal(new object[] { 0, "E100", "Customer complaint", 0 },
				new[] { Rows("AdjustmentApproval")[0]["Status"], Rows("AdjustmentApproval")[0]["SubmittedByID"], Rows("AdjustmentApproval")[0]["SubmissionComments"], Rows("Adjustment")[0]["Status"] });
			// The ADJCR credit of 150 is stored as -150.
			Assert.Equal(-150m, Rows("Adjustment")[0]["Amount"]);
			Assert.Equal(transactions, Rows("AccountTransaction").Count);
		}

		[Fact]
		public void CancelSavesNothing()
		{
			Adjust("ADJCR", "150");
			// CloseModalView closes the popup without submitting it, so no message box is shown
			// and no approval row is written.
			Post("CloseModalView");

			Assert.IsType<ManageAdjustLineItemApplet>(Top);
			Assert.Null(Top.MessageBox);
			Assert.Equal(0, Rows("AdjustmentApproval").Count);
		}

		[Fact]
		public void AdvancedApprovalWithinTheAdjustersLevelAdjusts()
		{
			int transactions = Rows("AccountTransaction").Count;
			Adjust("ADJADV", "150");

			Assert.Equal("The line item was adjusted.", Top.MessageBox.Text);
			// With ADJADV at 150 the adjustment is posted at once, so exactly one transaction row
			// is added.
			Assert.Equal(transactions + 1, Rows("AccountTransaction").Count);
		}

		[Fact]
		public void AdvancedApprovalAboveTheAdjustersLevelIsSubmittedToThatLevel()
		{
			Adjust("ADJADV", "500");

			Assert.IsType<AdjustLineItemApprovalPopupApplet>(Top);
			Assert.Matches(@"^This adjustment of .*500\.00.* of type ADJADV Advanced credit \(Credit\) needs advanced approval\.$", (string)Value("lblDescription"));

			Post("OnAdjustmentApprovalSubmitClick");
			Assert.Equal(3, Rows("AdjustmentApproval")[0]["ApprovalLevelKey"]);
		}
	}
}
