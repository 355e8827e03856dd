/*
 * Wraps one BillType row. Each read of BillTypeLineItemSetups scans the whole
 * BillTypeLineItemSetup table and builds a new list of loaded setups linked to this type.
 */
namespace Welririx.Billing
{
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IBillType : IBusinessComponent
	{
		int BillTypeKey { get; set; }
		string BillingFamily { get; }
		IList<IBillTypeLineItemSetup> BillTypeLineItemSetups { get; }
	}

	/// <summary>
	/// The type of a bill, with the line item setups linked to it.
	/// </summary>
	public class BillType : BusinessComponent, IBillType
	{
		public BillType() : base("BillType", "BillTypeKey", "Code")
		{}

		public int BillTypeKey
		{
			get { return Get<int>("BillTypeKey"); }
			set { Set("BillTypeKey", value); }
		}

		public string BillingFamily
		{
			get { return Get<string>("BillingFamily"); }
		}

		/// <summary>
		/// The setups linked to this bill type, each loaded.
		/// </summary>
		public IList<IBillTypeLineItemSetup> BillTypeLineItemSetups
		{
			get
			{
				// This is a new list on every read, so adding to it or removing from it changes
				// nothing kept on the bill type.
				List<IBillTypeLineItemSetup> setups = new List<IBillTypeLineItemSetup>();
				foreach (DataRow row in Welririx.Core.Data.Database.Data.Tables["BillTypeLineItemSetup"].Rows)
				{
					// Keys of 1 or less give an empty list even when rows match. For example,
					// BillTypeKey 1 returns nothing, while 2 returns its linked setups.
					if (Converter.CastToInt(row["BillTypeKey"]) == BillTypeKey && BillTypeKey > 1)
					{
						BillTypeLineItemSetup setup = new BillTypeLineItemSetup();
						setup.BillTypeLineItemSetupKey = Converter.CastToInt(row["BillTypeLineItemSetupKey"]);
						setup.LoadByKey();
						setups.Add(setup);
					}
				}
				return setups;
			}
		}
	}
}
