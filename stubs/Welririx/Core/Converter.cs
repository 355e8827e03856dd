// Stand-in for the product's platform: default values and tolerant conversions.
namespace Welririx.Core
{
	using System;
	using System.Globalization;

	/// <summary>
	/// The values that stand for "nothing".
	/// </summary>
	public static class NullDefault
	{
		public const string StringDefault = "";
		public const long LongDefault = 0;
		public const bool BoolDefault = false;
	}

	/// <summary>
	/// Conversions where null, DBNull and "" give the default.
	/// </summary>
	public static class Converter
	{
		private static bool IsEmpty(object p_Value)
		{
			return p_Value == null || p_Value is DBNull || Convert.ToString(p_Value, CultureInfo.InvariantCulture).Trim().Length == 0;
		}

		public static string CastToString(object p_Value)
		{
			return p_Value == null || p_Value is DBNull ? NullDefault.StringDefault : Convert.ToString(p_Value, CultureInfo.InvariantCulture);
		}

		public static int CastToInt(object p_Value)
		{
			return IsEmpty(p_Value) ? 0 : Convert.ToInt32(p_Value, CultureInfo.InvariantCulture);
		}

		public static long CastToLong(object p_Value)
		{
			return IsEmpty(p_Value) ? NullDefault.LongDefault : Convert.ToInt64(p_Value, CultureInfo.InvariantCulture);
		}

		public static decimal ConvertToDecimal(object p_Value)
		{
			return IsEmpty(p_Value) ? 0m : Convert.ToDecimal(p_Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a value, or the text a user typed, to the given type; "" gives the type's default.
		/// </summary>
		public static object ChangeType(object p_Value, Type p_Type)
		{
			if (p_Type == typeof(string) || p_Type == typeof(object))
				return p_Type == typeof(string) ? CastToString(p_Value) : p_Value;
			if (IsEmpty(p_Value))
				return p_Type.IsValueType ? Activator.CreateInstance(p_Type) : null;
			if (p_Type.IsEnum)
				return p_Value is string ? Enum.Parse(p_Type, (string)p_Value, true) : Enum.ToObject(p_Type, p_Value);
			return Convert.ChangeType(p_Value, p_Type, CultureInfo.InvariantCulture);
		}
	}
}
