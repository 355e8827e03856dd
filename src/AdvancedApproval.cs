namespace Welririx.Billing
{
	using System.Linq;
	using Welririx.Core;
	using Welririx.Core.Data;

	public interface IAdvancedApproval
	{
		/// <summary>
		/// The level the adjustment was submitted to.
		/// </summary>
		IApprovalLevel SubmittingLevel { get; }
		Result Submit(bool p_bSubmit);
		Result Add();
	}

	/// <summary>
	/// Advanced approval of an adjustment: what it decides is kept on the adjustment.
	/// </summary>
	public class AdvancedApproval : IAdvancedApproval
	{
		private readonly Adjustment m_Adjustment;

		internal AdvancedApproval(Adjustment p_Adjustment)
		{
			m_Adjustment = p_Adjustment;
		}

		public IApprovalLevel SubmittingLevel
		{
			get { return m_Adjustment.ApprovalLevel; }
		}

		/// <summary>
		/// Sets the adjustment's approval level to the lowest whose link covers its ApprovalAmount, and
		/// its status to APPROVED when the adjusting employee's level reaches it, else Pending.
		/// </summary>
		public Result Submit(bool p_bSubmit)
		{
			ApprovalLinkCollection links = new ApprovalLinkCollection();
			links.LineItemSetup = m_Adjustment.AdjustmentTypeSetup.LineItemSetupKey;
			links.SetOrderBy("Amount", OrderByDirection.Ascending);
			Result result = links.Load();
			IApprovalLink link = links.FirstOrDefault(l => l.Amount >= m_Adjustment.ApprovalAmount);
			if (link == null)
				return result + new Result(this, 1, ResultSeverity.Error, "No approval level covers " + m_Adjustment.ApprovalAmount.ToString("C") + ".");
			result += m_Adjustment.ApprovalLevel.CopyFrom(link.ApprovalLevel);
			m_Adjustment.Status = m_Adjustment.AdjustedByLevelKey >= link.ApprovalLevel.ApprovalLevelKey ? ApprovalStatus.APPROVED : ApprovalStatus.Pending;
			return result;
		}

		/// <summary>
		/// Applies the adjustment to its line item.
		/// </summary>
		public Result Add()
		{
			return new LineItem().AdjustLineItem(m_Adjustment);
		}
	}
}
