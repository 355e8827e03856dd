/*
 * Wraps an approval request for an adjustment. Record first marks the adjustment Pending and saves
 * it through Adjustment.Record. Only if that succeeds does it store the adjustment's key, the
 * submitter's EmployeeID, the comment text and the approval level key on this record, then save
 * it.
 */
namespace Welririx.Billing
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IAdjustmentApproval : IBusinessComponent
	{
		IAdjustment Adjustment { get; }
		ApprovalStatus Status { get; set; }
		IEmployee SubmittedBy { get; }
		DateTime SubmissionDateTime { get; set; }
		IComments SubmissionComments { get; }
		IApprovalLevel ApprovalLevel { get; set; }
	}

	/// <summary>
	/// An adjustment submitted for approval.
	/// </summary>
	public class AdjustmentApproval : BusinessComponent, IAdjustmentApproval
	{
		public AdjustmentApproval() : base("AdjustmentApproval", "AdjustmentApprovalKey", null)
		{}

		public IAdjustment Adjustment
		{
			get { return Child<Adjustment>("Adjustment"); }
		}

		public ApprovalStatus Status
		{
			get { return Get<ApprovalStatus>("Status"); }
			set { Set("Status", value); }
		}

		public IEmployee SubmittedBy
		{
			get { return Child<Employee>("SubmittedBy"); }
		}

		public DateTime SubmissionDateTime
		{
			get { return Get<DateTime>("SubmissionDateTime"); }
			set { Set("SubmissionDateTime", value); }
		}

		public IComments SubmissionComments
		{
			get { return Child<Comments>("SubmissionComments"); }
		}

		public IApprovalLevel ApprovalLevel
		{
			get { return Child<ApprovalLevel>("ApprovalLevel"); }
			// Assigning a level copies its values into the existing child through CopyFrom rather
			// than replacing the child.
			set { Child<ApprovalLevel>("ApprovalLevel").CopyFrom(value); }
		}

		/// <summary>
		/// Saves the adjustment's copy, Pending, then the approval.
		/// </summary>
		internal Result Record()
		{
			Result result = Result.Success;
			// Pending is set before the adjustment is saved so that the saved status shows it is
			// awaiting approval.
			Adjustment.Status = ApprovalStatus.Pending;
			result += ((Adjustment)Adjustment).Record();
			// The adjustment's Key is read only after its save succeeds, so no approval is saved
			// for an adjustment that failed to save.
			if (result.IsSuccess)
			{
				Set("AdjustmentKey", ((Adjustment)Adjustment).Key);
				Set("SubmittedByID", SubmittedBy.EmployeeID);
				Set("SubmissionComments", SubmissionComments.Text);
				Set("ApprovalLevelKey", ApprovalLevel.ApprovalLevelKey);
				result += Save();
			}
			return result;
		}
	}
}
