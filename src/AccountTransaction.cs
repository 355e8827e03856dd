/*
 * Books and reads amounts on a line item. Record stamps the line item key, designator, amount and
 * the server's current date on this record, then saves it. LoadChildren takes the stored
 * LineItemKey to load the LineItem child. The key setter is internal and write-only.
 */
namespace Welririx.Billing
{
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IAccountTransaction : IBusinessComponent
	{
		IAccount Account { get; }
		ILineItem LineItem { get; }
		TransactionDesignator TransactionDesignator { get; }
		decimal Amount { get; }
	}

	/// <summary>
	/// An amount booked on a line item (TRANAMT) with its designator; loaded with its line item.
	/// </summary>
	public class AccountTransaction : BusinessComponent, IAccountTransaction
	{
		public AccountTransaction() : base("AccountTransaction", "AccountTransactionKey", null)
		{}

		internal int AccountTransactionKey
		{
			set { Set("AccountTransactionKey", value); }
		}

		public IAccount Account
		{
			get { return Child<Account>("Account"); }
		}

		public ILineItem LineItem
		{
			get { return Child<LineItem>("LineItem"); }
		}

		public TransactionDesignator TransactionDesignator
		{
			get { return Get<TransactionDesignator>("TRANSACTIONDESIGNATOR"); }
		}

		public decimal Amount
		{
			get { return Get<decimal>("TRANAMT"); }
		}

		protected override Result LoadChildren()
		{
			// The child's key comes from this record's own LineItemKey field, so it has to be set
			// before LoadByKey can find the line item.
			LineItem.LineItemKey = Get<long>("LineItemKey");
			LineItem.LoadByKey();
			return Result.Success;
		}

		/// <summary>
		/// Saves a new transaction of the line item.
		/// </summary>
		internal Result Record(long p_lLineItemKey, TransactionDesignator p_Designator, decimal p_dAmount)
		{
			// These are the same TRANSACTIONDESIGNATOR and TRANAMT column names that LineItem
			// filters and sums to work out a designator's balance.
			Set("LineItemKey", p_lLineItemKey);
			Set("TRANSACTIONDESIGNATOR", p_Designator);
			Set("TRANAMT", p_dAmount);
			Set("TransactionDate", ServerApplication.GetDateNow());
			return Save();
		}
	}
}
