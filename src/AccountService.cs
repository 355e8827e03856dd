namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IAccountService : IBusinessComponent
	{
		int AccountServiceKey { get; set; }
	}

	/// <summary>
	/// The service of an account that a line item bills.
	/// </summary>
	public class AccountService : BusinessComponent, IAccountService
	{
		public AccountService() : base("AccountService", "AccountServiceKey", null)
		{}

		public int AccountServiceKey
		{
			get { return Get<int>("AccountServiceKey"); }
			set { Set("AccountServiceKey", value); }
		}
	}
}
