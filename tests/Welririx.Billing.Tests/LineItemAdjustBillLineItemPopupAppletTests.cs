/*
 * Tests for the line item popup of the adjustment screen, opened from the bill number or line item
 * button. They post search, clear, select and close events to the popup, read its grdLineItemSetup
 * grid, and check what the screen holds once the popup closes.
 */
namespace Welririx.Billing.Tests
{
	using System.Data;
	using System.Linq;
	using Welririx.UI.Web.Controls;
	using Xunit;

	public class LineItemAdjustBillLineItemPopupAppletTests : AppletTest
	{
		/// <summary>
		/// This is a property rather than a stored field, so every read takes the grid state the
		/// popup holds after the latest Post.
		/// </summary>
		private DataTable Grid
		{
			get { return ((GridState)Value("grdLineItemSetup")).Data; }
		}

		[Fact]
		public void ListsTheAccountsLineItemsSearchesAndSelectsOneForTheScreen()
		{
			Launch("ManageAdjustLineItemApplet");
			Post("OnClickBillNumberPopup", "ebAccountNumber", "1001");

			Assert.IsType<LineItemAdjustBillLineItemPopupApplet>(Top);
			// Account 1001 has four line items, listed in this order.
			Assert.Equal(new object[] { "WATER", "LATEFINE", "WRITEOFF", "SEWER" }, Grid.Rows.Cast<DataRow>().Select(r => r["gcLineItem"]));
			Assert.Equal(160m, Grid.Rows[3]["gcValue"]);

			// The lowercase "b-1002" still narrows the list to a single row.
			Post("onClickSearch", "ebBillKey", "b-1002");
			Assert.Equal(1, Grid.Rows.Count);

			// Posting "0" as the grid's value selects the first row. That row fills the bill, the
			// line item, both keys and the adjustment type ADJDB on the screen.
			Post("onClickSelect", "grdLineItemSetup", "0");
			Assert.IsType<ManageAdjustLineItemApplet>(Top);
			Assert.Equal(new object[] { "B-1002", "SEWER", 5L, 3, "ADJDB" },
				new[] { Value("ebBillNumber"), Value("ebLineItem"), Adjustment.LineItem.LineItemKey, Adjustment.LineItem.Bill.BillKey, Value("ebAdjustmentType") });
		}

		[Fact]
		public void OpensWithTheScreensValuesAndFiltersBySetupCode()
		{
			FillLineItem("1001", "B-1001", "");
			// "W%" works as a pattern: it keeps WATER and WRITEOFF and drops LATEFINE and SEWER.
			Post("OnClickLineItemPopup", "ebLineItem", "W%");

			Assert.Equal("B-1001", Value("ebBillKey"));
			Assert.Equal(new object[] { "WATER", "WRITEOFF" }, Grid.Rows.Cast<DataRow>().Select(r => r["gcLineItem"]));
		}

		[Fact]
		public void ClearKeepsTheAccountAndSelectingNothingStaysOpen()
		{
			Launch("ManageAdjustLineItemApplet");
			Post("OnClickBillNumberPopup", "ebAccountNumber", "1001");

			// The clear empties the setup code filter, but the account stays on the
			// AccountTransaction component.
			Post("DefaultClearRule", "ebLineItemSetupCode", "SEWER");
			Assert.Equal("", Value("ebLineItemSetupCode"));
			Assert.Equal("1001", ((IAccountTransaction)Top.CompList.GetByID("AccountTransaction")).Account.Number);

			// When no row is posted, the select keeps the popup on top.
			Post("onClickSelect");
			Assert.IsType<LineItemAdjustBillLineItemPopupApplet>(Top);
			Post("CloseModalView");
			Assert.IsType<ManageAdjustLineItemApplet>(Top);
			// Closing without a choice leaves line item key 0 on the screen.
			Assert.Equal(0L, Adjustment.LineItem.LineItemKey);
		}
	}
}
