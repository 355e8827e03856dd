namespace Welririx.Billing
{
	/// <summary>
	/// What an account transaction stands for; stored as its value.
	/// </summary>
	public enum TransactionDesignator
	{
		PRINCIPAL = 1,
		PENALTY = 2,
		LATE = 3,
		LineItemCharge = 4,
		LineItemSetupMinimumCharge = 5,
		LineItemReduction = 6,
		LineItemTender = 7
	}
}
