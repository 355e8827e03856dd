/*
 * Queues adjustment approvals and then records them as a batch. Add casts each approval to
 * AdjustmentApproval. AddLineItemAdjustmentApproval calls Record on each approval in the order it
 * was added and combines their results.
 */
namespace Welririx.Billing
{
	using System.Collections.Generic;
	using Welririx.Core;

	public interface IAdjustmentApprovalCollection
	{
		Result Add(IAdjustmentApproval p_Approval);
		Result AddLineItemAdjustmentApproval();
	}

	/// <summary>
	/// Adjustment approvals waiting to be saved.
	/// </summary>
	public class AdjustmentApprovalCollection : IAdjustmentApprovalCollection
	{
		private readonly List<AdjustmentApproval> m_Approvals = new List<AdjustmentApproval>();

		public Result Add(IAdjustmentApproval p_Approval)
		{
			// Any other IAdjustmentApproval implementation throws InvalidCastException here.
			m_Approvals.Add((AdjustmentApproval)p_Approval);
			return Result.Success;
		}

		/// <summary>
		/// Saves each approval added.
		/// </summary>
		public Result AddLineItemAdjustmentApproval()
		{
			Result result = Result.Success;
			foreach (AdjustmentApproval approval in m_Approvals)
				result += approval.Record();
			return result;
		}
	}
}
