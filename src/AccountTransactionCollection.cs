/*
 * Builds pageable tables from the in-memory AccountTransaction table. It either takes every
 * transaction that passes a filter, with its bill and setup details, or takes the amounts of one
 * line item's transactions of a designator plus LATE. The line item key comes only through the
 * internal constructor; the public one leaves it at 0, so the per-line-item load then selects rows
 * with LineItemKey 0. Each load replaces the caller's pager with one over the new table.
 */
namespace Welririx.Billing
{
	using System;
	using System.Data;
	using System.Linq;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Core.Data.Paging;

	public interface IAccountTransactionCollection
	{
		Result LoadAccountTransactions(DBOperativeCollection p_Filter, ref DataSetPager p_Pager);
		Result LoadChargeAndAdjustmentLineItemAccountTransactions(string p_sDesignator, out DataSetPager p_Pager);
	}

	/// <summary>
	/// Loads account transactions: those that pass a filter, or those of one line item.
	/// </summary>
	public class AccountTransactionCollection : IAccountTransactionCollection
	{
		private readonly long m_lLineItemKey;

		public AccountTransactionCollection()
		{}

		internal AccountTransactionCollection(long p_lLineItemKey)
		{
			m_lLineItemKey = p_lLineItemKey;
		}

		private static DataTable Transactions
		{
			get { return Database.Data.Tables["AccountTransaction"]; }
		}

		/// <summary>
		/// One row per transaction that passes the filter, ordered by line item, with its bill, setup and
		/// line item: BillKey, BillNo, LineItem, LineItemType, LineItemGroup, Service, TRANAMT, BillAmt,
		/// LineItemKey.
		/// </summary>
		public Result LoadAccountTransactions(DBOperativeCollection p_Filter, ref DataSetPager p_Pager)
		{
			DataTable table = new DataTable("AccountTransaction");
			table.Columns.Add("BillKey", typeof(int));
			table.Columns.Add("BillNo", typeof(string));
			table.Columns.Add("LineItem", typeof(string));
			table.Columns.Add("LineItemType", typeof(string));
			table.Columns.Add("LineItemGroup", typeof(string));
			table.Columns.Add("Service", typeof(string));
			table.Columns.Add("TRANAMT", typeof(decimal));
			table.Columns.Add("BillAmt", typeof(decimal));
			table.Columns.Add("LineItemKey", typeof(long));

			// Sorting by LineItemKey first keeps each line item's transactions together in the
			// pager; each row is fully loaded as a transaction before the filter sees it, so the
			// filter tests the component, not the raw row.
			foreach (DataRow row in Transactions.Rows.Cast<DataRow>().OrderBy(r => Converter.CastToLong(r["LineItemKey"])))
			{
				AccountTransaction transaction = new AccountTransaction();
				transaction.AccountTransactionKey = Converter.CastToInt(row["AccountTransactionKey"]);
				transaction.LoadByKey();
				if (p_Filter.Matches(transaction))
				{
					ILineItem lineItem = transaction.LineItem;
					// Values must follow the column order added above, or Rows.Add puts them in
					// the wrong columns or throws on a type mismatch.
					table.Rows.Add(lineItem.Bill.BillKey, lineItem.Bill.BillNumber, lineItem.LineItemSetup.Code,
						lineItem.LineItemSetup.LineItemType.Code, lineItem.LineItemSetup.LineItemGroup.Code,
						lineItem.LineItemSetup.ServiceOption.ServiceDefinition.Service, transaction.Amount,
						lineItem.Bill.BillAmt, lineItem.LineItemKey);
				}
			}
			p_Pager = new DataSetPager(table);
			return Result.Success;
		}

		/// <summary>
		/// The line item's transactions of the designator and LATE, with TRANAMT and TRANSACTIONDESIGNATOR.
		/// </summary>
		public Result LoadChargeAndAdjustmentLineItemAccountTransactions(string p_sDesignator, out DataSetPager p_Pager)
		{
			// Case is ignored, so any casing of a TransactionDesignator name works; a name that is
			// not in the enum throws ArgumentException.
			int designator = (int)Enum.Parse(typeof(TransactionDesignator), p_sDesignator, true);
			DataTable table = new DataTable("AccountTransaction");
			table.Columns.Add("TRANAMT", typeof(decimal));
			table.Columns.Add("TRANSACTIONDESIGNATOR", typeof(int));
			// For line item 15, the filter reads "LineItemKey = 15 AND TRANSACTIONDESIGNATOR IN
			// (d, L)", with d the parsed designator and L LATE's value; a LATE designator just
			// repeats the same value.
			foreach (DataRow row in Transactions.Select("LineItemKey = " + m_lLineItemKey + " AND TRANSACTIONDESIGNATOR IN (" + designator + ", " + (int)TransactionDesignator.LATE + ")"))
				table.Rows.Add(row["TRANAMT"], row["TRANSACTIONDESIGNATOR"]);
			p_Pager = new DataSetPager(table);
			return Result.Success;
		}
	}
}
