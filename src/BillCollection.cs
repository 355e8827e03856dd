namespace Welririx.Billing
{
	using System.Collections.Generic;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Data;

	public interface IBillCollection
	{
		int Count { get; }
		IBill this[int p_iIndex] { get; }
		Result LoadBills(string p_sBillNumber);
	}

	/// <summary>
	/// The bills of a number.
	/// </summary>
	public class BillCollection : List<IBill>, IBillCollection
	{
		/// <summary>
		/// Loads the bills whose number is like the one given; success marked no-data-found when none is.
		/// </summary>
		public Result LoadBills(string p_sBillNumber)
		{
			Clear();
			foreach (DataRow row in Database.Data.Tables["Bill"].Rows)
			{
				if (IDOperativeByCommonID.IsLike(Converter.CastToString(row["BillNumber"]), p_sBillNumber))
				{
					Bill bill = new Bill();
					bill.BillKey = Converter.CastToInt(row["BillKey"]);
					bill.LoadByKey();
					Add(bill);
				}
			}
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}
