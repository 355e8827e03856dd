// Stand-in for the product's platform: filters over CommonIDs, property paths whose first segment names
// the component (AccountTransaction.LineItem.Bill.BillNumber).
namespace Welririx.Core.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;

	public enum ComparisonOperator { EQUALSTO, Like, IN, InSet }

	public enum OrderByDirection { Ascending, Descending }

	/// <summary>
	/// A filter that every one of its operatives must pass.
	/// </summary>
	public class DBOperativeCollection : List<IDOperativeByCommonID>
	{
		public bool Matches(object p_Component)
		{
			return this.All(o => o.Matches(p_Component));
		}
	}

	/// <summary>
	/// One comparison of the property behind a CommonID with a value.
	/// </summary>
	public class IDOperativeByCommonID
	{
		#region Fields

		private readonly string m_sProductFamily;
		private readonly string m_sCommonID;
		private readonly ComparisonOperator m_Operator;
		private readonly object m_Value;

		#endregion

		public IDOperativeByCommonID(string p_sProductFamily, string p_sCommonID, ComparisonOperator p_Operator, object p_Value)
		{
			m_sProductFamily = p_sProductFamily;
			m_sCommonID = p_sCommonID;
			m_Operator = p_Operator;
			m_Value = p_Value;
		}

		/// <summary>
		/// Whether the component's property passes the comparison.
		/// </summary>
		public bool Matches(object p_Component)
		{
			object actual = PropertyPath.Get(p_Component, PropertyPath.Rest(m_sCommonID));
			switch (m_Operator)
			{
				case ComparisonOperator.Like:
					return IsLike(Converter.CastToString(actual), Converter.CastToString(m_Value));
				case ComparisonOperator.EQUALSTO:
					return AreEqual(actual, m_Value);
				default:
					return ((IEnumerable)m_Value).Cast<object>().Any(v => AreEqual(actual, v));
			}
		}

		/// <summary>
		/// SQL LIKE: % and * match any run, _ one character; case-blind.
		/// </summary>
		public static bool IsLike(string p_sValue, string p_sPattern)
		{
			string pattern = Regex.Escape(p_sPattern).Replace("%", ".*").Replace(@"\*", ".*").Replace("_", ".");
			return Regex.IsMatch(p_sValue, "^" + pattern + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

		/// <summary>
		/// Numbers and enum members compare by value, the rest as text, case-blind.
		/// </summary>
		private static bool AreEqual(object p_First, object p_Second)
		{
			if (IsNumber(p_First) && IsNumber(p_Second))
				return Convert.ToDecimal(p_First) == Convert.ToDecimal(p_Second);
			return string.Equals(Converter.CastToString(p_First), Converter.CastToString(p_Second), StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsNumber(object p_Value)
		{
			return p_Value is Enum || (p_Value is IConvertible && Type.GetTypeCode(p_Value.GetType()) >= TypeCode.SByte
				&& Type.GetTypeCode(p_Value.GetType()) <= TypeCode.Decimal);
		}
	}
}
