namespace Welririx.Billing
{
	/// <summary>
	/// The kind of a line item setup. The Bill # popup names the four adjustable kinds Charge, Tax,
	/// Discount and Credit, the adjustment screen FEE, FINE, INVOICE and WRITEOFF: the same values.
	/// </summary>
	public enum LineItemSetupTypeIndicator
	{
		ADJUSTMENT = 1,
		FEE = 2,
		FINE = 3,
		INVOICE = 4,
		WRITEOFF = 5,
		Charge = FEE,
		Tax = FINE,
		Discount = INVOICE,
		Credit = WRITEOFF
	}
}
