namespace Welririx.Billing
{
	/// <summary>
	/// Whether a line item setup is a one-off that is only indicated.
	/// </summary>
	public enum LineItemSetupOneOffOption
	{
		NONE = 0,
		INDICATE = 1
	}
}
