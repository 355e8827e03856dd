/*
 * Wraps an account record as a business component whose properties read and write its AccountKey,
 * Number and Name fields through Get and Set; the IAccount interface exposes only the key and the
 * number.
 */
namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IAccount : IBusinessComponent
	{
		int AccountKey { get; set; }
		string Number { get; set; }
	}

	/// <summary>
	/// An account, found by its number.
	/// </summary>
	public class Account : BusinessComponent, IAccount
	{
		public Account() : base("Account", "AccountKey", "Number")
		{}

		public int AccountKey
		{
			get { return Get<int>("AccountKey"); }
			set { Set("AccountKey", value); }
		}

		public string Number
		{
			get { return Get<string>("Number"); }
			set { Set("Number", value); }
		}

		public string Name
		{
			get { return Get<string>("Name"); }
			set { Set("Name", value); }
		}
	}
}
