/*
 * Links a bill type to a line item setup. LoadChildren sets the LineItemSetup child's key from the
 * stored LineItemSetupKey and returns the result of loading that child.
 */
namespace Welririx.Billing
{
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IBillTypeLineItemSetup : IBusinessComponent
	{
		ILineItemSetup LineItemSetup { get; }
	}

	/// <summary>
	/// A line item setup linked to a bill type.
	/// </summary>
	public class BillTypeLineItemSetup : BusinessComponent, IBillTypeLineItemSetup
	{
		public BillTypeLineItemSetup() : base("BillTypeLineItemSetup", "BillTypeLineItemSetupKey", null)
		{}

		/// <summary>
		/// Internal and write-only, so only code within this assembly can point it at a record.
		/// </summary>
		internal int BillTypeLineItemSetupKey
		{
			set { Set("BillTypeLineItemSetupKey", value); }
		}

		public ILineItemSetup LineItemSetup
		{
			get { return Child<LineItemSetup>("LineItemSetup"); }
		}

		protected override Result LoadChildren()
		{
			LineItemSetup.LineItemSetupKey = Get<int>("LineItemSetupKey");
			return LineItemSetup.LoadByKey();
		}
	}
}
