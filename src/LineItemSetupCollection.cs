/*
 * Finds the line item setups matching a code, status and type by scanning the LineItemSetup table,
 * loading each match by key into this list; each call replaces the last call's contents.
 */
namespace Welririx.Billing
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Data;

	public interface ILineItemSetupCollection
	{
		int Count { get; }
		ILineItemSetup this[int p_iIndex] { get; }
		Result GetLineItemSetup(string p_sCode, string p_sStatus, LineItemSetupTypeIndicator p_Type);
	}

	/// <summary>
	/// Line item setups of a code, status and type.
	/// </summary>
	public class LineItemSetupCollection : List<ILineItemSetup>, ILineItemSetupCollection
	{
		public Result GetLineItemSetup(string p_sCode, string p_sStatus, LineItemSetupTypeIndicator p_Type)
		{
			// Emptied first so a repeated lookup does not append to the previous results.
			Clear();
			foreach (DataRow row in Database.Data.Tables["LineItemSetup"].Rows)
			{
				// The code matches case-blind against the trimmed argument; the status must match
				// exactly; the type compares by its number.
				if (string.Equals(Converter.CastToString(row["Code"]), p_sCode.Trim(), StringComparison.OrdinalIgnoreCase)
					&& Converter.CastToString(row["Status"]) == p_sStatus && Converter.CastToInt(row["TypeIndicator"]) == (int)p_Type)
				{
					LineItemSetup setup = new LineItemSetup();
					// Only the key is taken from the row; LoadByKey reads the setup's fields.
					setup.LineItemSetupKey = Converter.CastToInt(row["LineItemSetupKey"]);
					setup.LoadByKey();
					Add(setup);
				}
			}
			return Result.Success;
		}
	}
}
