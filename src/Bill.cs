/*
 * Wraps a bill record with a read-only amount and Account and BillType children. LoadChildren sets
 * each child's key from this record's AccountKey and BillTypeKey fields and loads it, so once the
 * bill is loaded, both children hold its account and its type.
 */
namespace Welririx.Billing
{
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IBill : IBusinessComponent
	{
		int BillKey { get; set; }
		string BillNumber { get; set; }
		/// <summary>
		/// Read-only here; nothing in this class sets BillAmt.
		/// </summary>
		decimal BillAmt { get; }
		IAccount Account { get; }
		IBillType BillType { get; }
	}

	/// <summary>
	/// A bill of an account, found by its number, loaded with its account and bill type.
	/// </summary>
	public class Bill : BusinessComponent, IBill
	{
		public Bill() : base("Bill", "BillKey", "BillNumber")
		{}

		public int BillKey
		{
			get { return Get<int>("BillKey"); }
			set { Set("BillKey", value); }
		}

		public string BillNumber
		{
			get { return Get<string>("BillNumber"); }
			set { Set("BillNumber", value); }
		}

		public decimal BillAmt
		{
			get { return Get<decimal>("BillAmt"); }
		}

		public IAccount Account
		{
			get { return Child<Account>("Account"); }
		}

		public IBillType BillType
		{
			get { return Child<BillType>("BillType"); }
		}

		protected override Result LoadChildren()
		{
			// Each child's key must be set before its LoadByKey call, which is why the steps come
			// in this order.
			Account.AccountKey = Get<int>("AccountKey");
			Account.LoadByKey();
			BillType.BillTypeKey = Get<int>("BillTypeKey");
			BillType.LoadByKey();
			return Result.Success;
		}
	}
}
