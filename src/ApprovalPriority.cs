namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IApprovalPriority : IBusinessComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// The priority of an adjustment's approval; its code is its key.
	/// </summary>
	public class ApprovalPriority : BusinessComponent, IApprovalPriority
	{
		public ApprovalPriority() : base("ApprovalPriority", "Code", "Code")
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
