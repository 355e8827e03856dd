/*
 * Wraps one ApprovalLink row: the amount it covers and the ApprovalLevel child that LoadChildren
 * fills from the row's ApprovalLevelKey.
 */
namespace Welririx.Billing
{
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IApprovalLink : IBusinessComponent
	{
		decimal Amount { get; }
		IApprovalLevel ApprovalLevel { get; }
	}

	/// <summary>
	/// The amount up to which an approval level may approve adjustments of a setup.
	/// </summary>
	public class ApprovalLink : BusinessComponent, IApprovalLink
	{
		public ApprovalLink() : base("ApprovalLink", "ApprovalLinkKey", null)
		{}

		/// <summary>
		/// Write-only: ApprovalLinkCollection.Load sets it before LoadByKey.
		/// </summary>
		internal int ApprovalLinkKey
		{
			set { Set("ApprovalLinkKey", value); }
		}

		public decimal Amount
		{
			get { return Get<decimal>("Amount"); }
		}

		public IApprovalLevel ApprovalLevel
		{
			get { return Child<ApprovalLevel>("ApprovalLevel"); }
		}

		protected override Result LoadChildren()
		{
			// This copies the row's foreign key into the child before loading it; the child's load
			// result is dropped, so this always returns Success.
			ApprovalLevel.ApprovalLevelKey = Get<int>("ApprovalLevelKey");
			ApprovalLevel.LoadByKey();
			return Result.Success;
		}
	}
}
