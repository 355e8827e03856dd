/*
 * Tests of the adjustment screen, launched free-standing or for a line item key. They cover
 * lookups and searches on typed fields, the sign and maximum of the amount, and the
 * confirm-then-adjust flow with its failure messages. The attribute turns off parallel runs for
 * the whole assembly, because each test opens the static Database on its own temporary copy of
 * Billing.xml.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
	using System.Linq;
	using Xunit;

	public class ManageAdjustLineItemAppletTests : AppletTest
	{
		[Fact]
		public void OpensFreeStandingWithTheUserAndTheDate()
		{
			Launch("ManageAdjustLineItemApplet");

			Assert.Equal("E100", Value("ebAdjustedBy"));
			Assert.NotEqual(default(System.DateTime), Adjustment.AdjustmentDateTime);
			Assert.True(Top.GetControlState("ebAccountNumber").Enabled);
		}

		[Fact]
		public void OpensForALineItemFilledAndLockedAndClearKeepsIt()
		{
			// Launching with key 2 fills the account, bill, line item and type from that line
			// item, and locks the first three.
			Launch("ManageAdjustLineItemApplet", 2L);

			Assert.Equal(new object[] { "1001", "B-1001", "WATER", "ADJCR" },
				new[] { Value("ebAccountNumber"), Value("ebBillNumber"), Value("ebLineItem"), Value("ebAdjustmentType") });
			Assert.False(Top.GetControlState("ebAccountNumber").Enabled || Top.GetControlState("ebBillNumber").Enabled || Top.GetControlState("ebLineItem").Enabled);

			// Clear resets the amount from 12 to 0 but keeps the line item and bill the screen was
			// launched for.
			Post("OnClickClear", "ebAmount", "12");
			Assert.Equal(2L, Adjustment.LineItem.LineItemKey);
			Assert.Equal(0m, Adjustment.Amount);
			Assert.Equal("B-1001", Value("ebBillNumber"));
		}

		[Fact]
		public void AccountNumberIsLookedUp()
		{
			Launch("ManageAdjustLineItemApplet");

			Post("OnChangeAccountNumber", "ebAccountNumber", "1002");
			Assert.Equal(3, Adjustment.Account.AccountKey);
			Assert.Null(Message("ebAccountNumber"));

			// A number that matches no account puts a message on the field rather than opening a
			// search.
			Post("OnChangeAccountNumber", "ebAccountNumber", "9999");
			Assert.Equal("Invalid account number.", Message("ebAccountNumber"));
		}

		[Fact]
		public void BillAndLineItemTypedInAreCheckedAgainstTheAccount()
		{
			FillLineItem("1001", "B-1001", "WATER");
			Assert.Equal(2L, Adjustment.LineItem.LineItemKey);
			Assert.Equal("ADJCR", Value("ebAdjustmentType"));

			Post("OnChangeLineItem", "ebLineItem", "LATEFINE");
			Assert.Equal(3L, Adjustment.LineItem.LineItemKey);

			Post("OnChangeBillNumber", "ebBillNumber", "B-2001");
			Assert.Equal("Invalid bill number for this account.", Message("ebBillNumber"));
			// After an invalid bill number, the adjust click raises no confirmation box.
			Post("OnClickAdjustLineItem", "ddbTransactionDesignator", "PRINCIPAL", "ebAmount", "5");
			Assert.Null(Top.MessageBox);
		}

		[Fact]
		public void AdjustedByIsLookedUpOrSearched()
		{
			Launch("ManageAdjustLineItemApplet");

			Post("OnChangeAdjustedBy", "ebAdjustedBy", "E200");
			Assert.Equal("Bob Manager", Value("ebAdjustedByName"));

			Post("OnChangeAdjustedBy", "ebAdjustedBy", "E999");
			Assert.Equal("Invalid employee ID.", Message("ebAdjustedBy"));
			Assert.Equal("", Value("ebAdjustedByName"));

			// "e10%" matches two employees, so a search opens. Choosing row 1 fills E101 and its
			// name.
			Post("OnChangeAdjustedBy", "ebAdjustedBy", "e10%");
			Assert.Equal(2, Top.Search.Data.Rows.Count);
			Top.ChooseSearchRow(1);
			Assert.Equal("E101", Value("ebAdjustedBy"));
			Assert.Equal("Al Clerk", Value("ebAdjustedByName"));
		}

		[Fact]
		public void ReasonAndPriorityAreLookedUpAndThePrioritySearchSetsIt()
		{
			Launch("ManageAdjustLineItemApplet");

			// The lowercase "courtesy" is still found and shows its description.
			Post("OnChangeReason", "ebReason", "courtesy");
			Assert.Equal("Courtesy credit", Value("ebReasonDesc"));
			Post("OnChangeReason", "ebReason", "NONE");
			Assert.Equal("Invalid reason.", Message("ebReason"));
			Assert.Equal("", Value("ebReasonDesc"));

			// "%O%" matches NORMAL and LOW in that order. The empty value at the popup button
			// below lists all three priorities.
			Post("OnChangePriority", "ebPriority", "%O%");
			Assert.Equal(new[] { "NORMAL", "LOW" }, Top.Search.Data.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Code"]));
			Top.ChooseSearchRow(0);
			Assert.Equal("Normal", Value("ebPriorityDescription"));

			Post("OnClickPriorityPopup", "ebPriority", "");
			Assert.Equal(3, Top.Search.Data.Rows.Count);
			Top.ChooseSearchRow(2);
			Assert.Equal("LOW", Value("ebPriority"));
			Assert.Equal("Low", Value("ebPriorityDescription"));
		}

		[Theory]
		[InlineData("ADJCR", "25", -25)]
		[InlineData("ADJDB", "-10", 10)]
		public void AmountTakesTheSignOfTheAdjustmentType(string p_sType, string p_sAmount, decimal p_dExpected)
		{
			FillLineItem("1001", "B-1001", "WATER");
			// The amount 1 only brings up a confirmation, and No dismisses it. The change that
			// follows re-signs the amount by type: ADJCR with 25 gives -25, and ADJDB with -10
			// gives 10.
			Post("OnClickAdjustLineItem", "ddbTransactionDesignator", "PRINCIPAL", "ebAdjustmentType", p_sType, "ebAmount", "1");
			Answer("No");

			Post("OnChangeAmount", "ebAmount", p_sAmount);
			Assert.Equal(p_dExpected, Value("ebAmount"));
		}

		[Theory]
		[InlineData(2L, "PENALTY", 15)]
		[InlineData(2L, "PRINCIPAL", 150)]
		[InlineData(9L, "PRINCIPAL", -40)]
		[InlineData(4L, "PRINCIPAL", 100)]
		public void DesignatorShowsItsMaximumAdjustment(long p_lLineItemKey, string p_sDesignator, decimal p_dMaximum)
		{
			// For line item 2, PENALTY allows 15 and PRINCIPAL allows 150. For line items 9 and 4,
			// PRINCIPAL allows -40 and 100.
			Launch("ManageAdjustLineItemApplet", p_lLineItemKey);

			Post("OnSelectDesignator", "ddbTransactionDesignator", p_sDesignator);
			Assert.Equal(p_dMaximum, Value("ebMaxAdjAmount"));
		}

		[Fact]
		public void AdjustsAfterConfirmationAndDisablesSaveUntilClear()
		{
			FillLineItem("1001", "B-1001", "WATER");
			int transactions = Rows("AccountTransaction").Count;

			Post("OnClickAdjustLineItem", "ddbTransactionDesignator", "PRINCIPAL", "ebAmount", "25", "ebReason", "BILLERR", "htmlComments", "Meter misread");
			// The confirmation names the side of the type and the amount, so ADJCR with 25 reads
			// as a Credit of ($25).
			Assert.Equal("Adjust the line item by this Credit of ($25)?", Top.MessageBox.Text);
			Assert.Equal(new[] { "Yes", "No" }, Top.MessageBox.Buttons);

			Answer("Yes");
			Assert.Equal("The line item was adjusted.", Top.MessageBox.Text);
			// The new transaction is the row at the old count.
			System.Data.DataRow transaction = Rows("AccountTransaction")[transactions];
			// The credit of 25 is stored as -25 on line item 2 with designator 1. The adjustment
			// row keeps the type key, reason, comments and user, with Status 1.
			Assert.Equal(new object[] { 2L, -25m, 1 }, new[] { transaction["LineItemKey"], transaction["TRANAMT"], transaction["TRANSACTIONDESIGNATOR"] });
			System.Data.DataRow adjustment = Rows("Adjustment")[0];
			Assert.Equal(new object[] { 10, "BILLERR", "Meter misread", "E100", 1 },
				new[] { adjustment["AdjustmentTypeSetupKey"], adjustment["ReasonCode"], adjustment["Comments"], adjustment["AdjustedByID"], adjustment["Status"] });
			// The first LineItem row's PrincipalBalance reads 125 after the credit of 25.
			Assert.Equal(125m, Rows("LineItem")[0]["PrincipalBalance"]);

			// CloseApplet dismisses the result box. Save stays disabled until Clear empties the
			// screen.
			Answer("CloseApplet");
			Assert.False(Top.GetControlState("btnSave").Enabled);
			Post("OnClickClear");
			Assert.True(Top.GetControlState("btnSave").Enabled);
			Assert.Equal("", Value("ebAccountNumber"));
		}

		[Theory]
		[InlineData("LATEFINE", "PRINCIPAL", "ADJCR", "-50", false, "The credit is larger than the PRINCIPAL balance of the line item.")]
		[InlineData("WRITEOFF", "PENALTY", "ADJDB", "10", false, "The line item has no PENALTY transaction to adjust.")]
		[InlineData("WATER", "PENALTY", "ADJCR", "-16", false, "The credit is larger than the PENALTY balance of the line item.")]
		[InlineData("WATER", "PRINCIPAL", "ADJCR", "0", false, "There is nothing to adjust: the amount is zero.")]
		[InlineData("WATER", "PRINCIPAL", "ADJCR", "10", true, "The PRINCIPAL adjustment cannot be made: the line item was not found.")]
		public void AdjustmentThatFailsShowsItsMessage(string p_sLineItem, string p_sDesignator, string p_sType, string p_sAmount, bool p_bLineItemGone, string p_sMessage)
		{
			FillLineItem("1001", "B-1001", p_sLineItem);
			// Saved first with 12, signed as the amount that is answered with.
			Post("OnClickAdjustLineItem", "ddbTransactionDesignator", p_sDesignator, "ebAdjustmentType", p_sType, "ebAmount", p_sAmount.StartsWith("-") ? "-12" : "12");
			Assert.Equal(new[] { "Yes", "No" }, Top.MessageBox.Buttons);
			// Removing line item 2 between the confirmation and the answer makes the WATER case
			// fail as not found.
			if (p_bLineItemGone)
				Rows("LineItem").Remove(Rows("LineItem").Cast<System.Data.DataRow>().First(r => (long)r["LineItemKey"] == 2L));

			// The answer posts the real amount, so the checks run on that value. For example, a
			// credit of -16 is more than the PENALTY maximum of 15 shown for line item 2.
			Answer("Yes", "ebAmount", p_sAmount);
			Assert.Equal(p_sMessage, Top.MessageBox.Text);
			// A failed adjustment offers only CloseApplet.
			Assert.Equal(new[] { "CloseApplet" }, Top.MessageBox.Buttons);
		}

		[Fact]
		public void EmptyRequiredFieldOrNonNumberAmountIsNotAdjusted()
		{
			Launch("ManageAdjustLineItemApplet");

			// The empty account and the non-number amount each get their own field message, and no
			// confirmation is raised.
			Post("OnClickAdjustLineItem", "ebAccountNumber", "", "ebAmount", "ten");
			Assert.Equal("A value is required.", Message("ebAccountNumber"));
			Assert.Equal("Not a valid value.", Message("ebAmount"));
			Assert.Null(Top.MessageBox);
		}
	}
}
