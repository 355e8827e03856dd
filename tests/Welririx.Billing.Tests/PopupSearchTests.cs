/*
 * Tests of the account number popup and the adjustment type popup, opened from the adjustment
 * screen. Grid casts a control's posted value to GridState, whose Data rows and SelectedRows are
 * checked. onClickSelect posts the chosen row index as the grid's value, and the chosen row fills
 * the screen once it is back on top.
 */
namespace Welririx.Billing.Tests
{
	using System.Data;
	using System.Linq;
	using Welririx.UI.Web.Controls;
	using Xunit;

	/// <summary>
	/// The account number and adjustment type popups, opened from the adjustment screen.
	/// </summary>
	public class PopupSearchTests : AppletTest
	{
		private GridState Grid(string p_sID)
		{
			return (GridState)Value(p_sID);
		}

		[Fact]
		public void AccountNumberMatchingSeveralAccountsOpensThePopupAndTheChoiceFillsTheAccount()
		{
			Launch("ManageAdjustLineItemApplet");
			// "100%" matches two accounts, so the popup opens instead of a direct lookup.
			Post("OnChangeAccountNumber", "ebAccountNumber", "100%");

			Assert.IsType<AccountNumberPopupApplet>(Top);
			Assert.Equal(new object[] { "1001", "1002" }, Grid("grdAccount").Data.Rows.Cast<DataRow>().Select(r => r["Account.Number"]));

			// Index 1 is account 1002, whose key is 3.
			Post("onClickSelect", "grdAccount", "1");
			Assert.IsType<ManageAdjustLineItemApplet>(Top);
			Assert.Equal(3, Adjustment.Account.AccountKey);
			Assert.Equal("1002", Value("ebAccountNumber"));
		}

		[Fact]
		public void AccountPopupButtonSearchesAndAnEmptyChoiceChangesNothing()
		{
			Launch("ManageAdjustLineItemApplet");
			// An empty number lists all three accounts, and "2%" then narrows the list to one.
			Post("OnClickAccountNumberPopupSelect", "ebAccountNumber", "");
			Assert.Equal(3, Grid("grdAccount").Data.Rows.Count);

			Post("onClickSearch", "ebAccountNumber", "2%");
			Assert.Equal(1, Grid("grdAccount").Data.Rows.Count);

			// With no row posted the popup stays open, and closing it leaves the account empty.
			Post("onClickSelect");
			Assert.IsType<AccountNumberPopupApplet>(Top);
			Post("CloseModalView");
			Assert.Equal("", Value("ebAccountNumber"));
		}

		[Fact]
		public void AdjustmentTypePopupListsTheTypesOfTheBillsTypeAndTheChoiceSetsTypeDescriptionAndSign()
		{
			Launch("ManageAdjustLineItemApplet", 2L);
			Post("OnClickAdjustmentTypePopup");

			Assert.IsType<LineItemSearchApplet>(Top);
			GridState types = Grid("grdLineItemSetup");
			Assert.Equal(new object[] { "ADJCR", "ADJDB", "ADJADV" }, types.Data.Rows.Cast<DataRow>().Select(r => r["LineItemSetup.Code"]));
			// The line item's current type, ADJCR, comes up already selected.
			Assert.Equal("ADJCR", types.SelectedRows[0].Cells["LineItemSetup.Code"].Value);

			// Row 1 is ADJDB. Choosing it sets the code, the description and setup key 11.
			Post("onClickSelect", "grdLineItemSetup", "1");
			Assert.IsType<ManageAdjustLineItemApplet>(Top);
			Assert.Equal(new object[] { "ADJDB", "Adjustment debit (Debit)", 11 },
				new[] { Value("ebAdjustmentType"), Value("ebAdjustmentTypeDescription"), Adjustment.AdjustmentTypeSetup.LineItemSetupKey });
			// Under the ADJDB debit, 12 stays positive.
			Post("OnChangeAmount", "ebAmount", "12");
			Assert.Equal(12m, Value("ebAmount"));
		}
	}
}
