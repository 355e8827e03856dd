/*
 * Builds a list of line items from the in-memory LineItem table. Each row's key goes into a new
 * LineItem, which is fully loaded and kept only if the filter matches it.
 */
namespace Welririx.Billing
{
	using System.Collections.Generic;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Data;

	public interface ILineItemCollection
	{
		int Count { get; }
		ILineItem this[int p_iIndex] { get; }
		Result Load(DBOperativeCollection p_Filter);
	}

	/// <summary>
	/// The line items that pass a filter, each loaded.
	/// </summary>
	public class LineItemCollection : List<ILineItem>, ILineItemCollection
	{
		public Result Load(DBOperativeCollection p_Filter)
		{
			// Clearing first makes a repeated Load replace the earlier results instead of adding
			// to them.
			Clear();
			foreach (DataRow row in Database.Data.Tables["LineItem"].Rows)
			{
				LineItem lineItem = new LineItem();
				lineItem.LineItemKey = Converter.CastToLong(row["LineItemKey"]);
				// Every row is loaded in full before filtering because the filter tests the loaded
				// line item, not the raw row.
				lineItem.LoadByKey();
				if (p_Filter.Matches(lineItem))
					Add(lineItem);
			}
			return Result.Success;
		}
	}
}
