namespace Welririx.Billing
{
	/// <summary>
	/// The line item setup viewer that launches the adjustment screen for one line item; only its title
	/// is used here.
	/// </summary>
	public static class LineItemSetupDefaultInfoViewerApplet
	{
		public const string PAGE_TITLE = "Line Item Setup Default Info";
	}
}
