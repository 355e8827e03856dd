namespace Welririx.Billing
{
	using System;
	using System.Data;
	using System.Linq;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data.Paging;

	public interface ILineItem : IBusinessComponent
	{
		long LineItemKey { get; set; }
		IBill Bill { get; }
		ILineItemSetup LineItemSetup { get; }
		IAccountService AccountService { get; }
		IAccountTransactionCollection AccountTransactions { get; }
		decimal LineItemAmount { get; }
		decimal PrincipalBalance { get; }
		Result ValidateLineItemAdjustmentAmount(IAdjustment p_Adjustment);
		Result AdjustLineItem(IAdjustment p_Adjustment);
	}

	/// <summary>
	/// A line item of a bill, loaded with its bill, setup and account service, and the adjustments made
	/// to it.
	/// </summary>
	public class LineItem : BusinessComponent, ILineItem
	{
		#region Result codes

		public const long NOTFOUNDLineItem = 2523001;
		public const long CREDITOverBalance = 2523002;
		public const long NOTRANSACTIONOfDesignator = 2523003;
		public const long ZEROAmount = 2523004;

		#endregion

		public LineItem() : base("LineItem", "LineItemKey", null)
		{}

		#region Fields

		public long LineItemKey
		{
			get { return Get<long>("LineItemKey"); }
			set { Set("LineItemKey", value); }
		}

		public IBill Bill
		{
			get { return Child<Bill>("Bill"); }
		}

		public ILineItemSetup LineItemSetup
		{
			get { return Child<LineItemSetup>("LineItemSetup"); }
		}

		public IAccountService AccountService
		{
			get { return Child<AccountService>("AccountService"); }
		}

		/// <summary>
		/// The account transactions of this line item.
		/// </summary>
		public IAccountTransactionCollection AccountTransactions
		{
			get { return new AccountTransactionCollection(LineItemKey); }
		}

		public decimal LineItemAmount
		{
			get { return Get<decimal>("LineItemAmount"); }
		}

		public decimal PrincipalBalance
		{
			get { return Get<decimal>("PrincipalBalance"); }
		}

		protected override Result LoadChildren()
		{
			Bill.BillKey = Get<int>("BillKey");
			Bill.LoadByKey();
			LineItemSetup.LineItemSetupKey = Get<int>("LineItemSetupKey");
			LineItemSetup.LoadByKey();
			AccountService.AccountServiceKey = Get<int>("AccountServiceKey");
			AccountService.LoadByKey();
			return Result.Success;
		}

		#endregion

		#region Adjustments

		/// <summary>
		/// Checks the adjustment's amount against this line item, loaded first when it has a key: a zero
		/// amount, or a credit larger than the balance of the adjustment's designator, is an error.
		/// </summary>
		public Result ValidateLineItemAdjustmentAmount(IAdjustment p_Adjustment)
		{
			Result result = Result.Success;
			if (LineItemKey > 1)
				result += LoadByKey();
			if (p_Adjustment.Amount == 0)
				result += new Result(this, ZEROAmount, ResultSeverity.Error, "There is nothing to adjust.");
			else if (IsCreditOverBalance(p_Adjustment))
				result += new Result(this, CREDITOverBalance, ResultSeverity.Error, "The credit is larger than the " + p_Adjustment.TransactionDesignator + " balance.");
			return result;
		}

		/// <summary>
		/// Applies the adjustment to its line item: records an account transaction of its designator and
		/// the adjustment, and updates the balance.
		/// </summary>
		public Result AdjustLineItem(IAdjustment p_Adjustment)
		{
			Result result = Result.Success;
			LineItemKey = p_Adjustment.LineItem.LineItemKey;
			if (LineItemKey <= 1 || LoadByKey().IsNoDataFound)
				return new Result(this, NOTFOUNDLineItem, ResultSeverity.Error, "The line item was not found.");
			if (IsCreditOverBalance(p_Adjustment))
				return new Result(this, CREDITOverBalance, ResultSeverity.Error, "The credit is larger than the " + p_Adjustment.TransactionDesignator + " balance.");
			if (Transactions(p_Adjustment.TransactionDesignator).Length == 0)
				return new Result(this, NOTRANSACTIONOfDesignator, ResultSeverity.Error, "The line item has no " + p_Adjustment.TransactionDesignator + " transaction.");
			if (p_Adjustment.Amount == 0)
				return new Result(this, ZEROAmount, ResultSeverity.Error, "There is nothing to adjust.");

			result += new AccountTransaction().Record(LineItemKey, p_Adjustment.TransactionDesignator, p_Adjustment.Amount);
			if (result.IsSuccess)
				result += ((Adjustment)p_Adjustment).Record();
			if (result.IsSuccess && p_Adjustment.TransactionDesignator == TransactionDesignator.PRINCIPAL)
			{
				Set("PrincipalBalance", PrincipalBalance + p_Adjustment.Amount);
				result += Save();
			}
			return result;
		}

		/// <summary>
		/// A credit (a negative amount) larger than the balance of its designator; a PENALTY credit may
		/// take the LATE transactions too, as the screen's maximum adjustment shows.
		/// </summary>
		private bool IsCreditOverBalance(IAdjustment p_Adjustment)
		{
			decimal balance = Transactions(p_Adjustment.TransactionDesignator).Sum(r => Converter.ConvertToDecimal(r["TRANAMT"]));
			if (p_Adjustment.TransactionDesignator == TransactionDesignator.PENALTY)
				balance += Transactions(TransactionDesignator.LATE).Sum(r => Converter.ConvertToDecimal(r["TRANAMT"]));
			return p_Adjustment.Amount < 0 && -p_Adjustment.Amount > balance;
		}

		private DataRow[] Transactions(TransactionDesignator p_Designator)
		{
			return Welririx.Core.Data.Database.Data.Tables["AccountTransaction"].Select(
				"LineItemKey = " + LineItemKey + " AND TRANSACTIONDESIGNATOR = " + (int)p_Designator);
		}

		#endregion
	}
}
