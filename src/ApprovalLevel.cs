/*
 * Wraps one ApprovalLevel row, loaded by its key; Name and ApprovalLevelName both return the Name
 * column. AdvancedApproval compares these keys numerically, so a higher key ranks as a higher
 * level.
 */
namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IApprovalLevel : IBusinessComponent
	{
		int ApprovalLevelKey { get; set; }
		string ApprovalLevelName { get; }
		string Name { get; }
	}

	/// <summary>
	/// A level of approval; a higher key is a higher level.
	/// </summary>
	public class ApprovalLevel : BusinessComponent, IApprovalLevel
	{
		public ApprovalLevel() : base("ApprovalLevel", "ApprovalLevelKey", "Name")
		{}

		public int ApprovalLevelKey
		{
			get { return Get<int>("ApprovalLevelKey"); }
			set { Set("ApprovalLevelKey", value); }
		}

		public string ApprovalLevelName
		{
			get { return Get<string>("Name"); }
		}

		public string Name
		{
			get { return ApprovalLevelName; }
		}
	}
}
