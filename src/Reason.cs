namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IReason : IBusinessComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// A reason for an adjustment, found by its code.
	/// </summary>
	public class Reason : BusinessComponent, IReason
	{
		public Reason() : base("Reason", "ReasonKey", "Code")
		{}

		public string Code
		{
			get { return Get<string>("Code"); }
			set { Set("Code", value); }
		}

		public string Description
		{
			get { return Get<string>("Description"); }
			set { Set("Description", value); }
		}
	}
}
