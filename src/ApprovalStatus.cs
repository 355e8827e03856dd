namespace Welririx.Billing
{
	/// <summary>
	/// Where an adjustment stands with its approval.
	/// </summary>
	public enum ApprovalStatus
	{
		Pending = 0,
		APPROVED = 1,
		REJECTED = 2
	}
}
