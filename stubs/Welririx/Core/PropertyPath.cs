// Stand-in for the product's platform: reads and writes the property behind a dotted path.
namespace Welririx.Core
{
	using System.Reflection;

	/// <summary>
	/// Dotted property paths over components.
	/// </summary>
	public static class PropertyPath
	{
		/// <summary>
		/// The first segment of a CommonID: the component's id.
		/// </summary>
		public static string First(string p_sCommonID)
		{
			return p_sCommonID.Split('.')[0];
		}

		/// <summary>
		/// The path after the first segment.
		/// </summary>
		public static string Rest(string p_sCommonID)
		{
			return p_sCommonID.Substring(p_sCommonID.IndexOf('.') + 1);
		}

		/// <summary>
		/// The object that holds the last property of the path, and that property.
		/// </summary>
		public static PropertyInfo Resolve(object p_Root, string p_sPath, out object p_Owner)
		{
			string[] names = p_sPath.Split('.');
			p_Owner = p_Root;
			for (int i = 0; i < names.Length - 1 && p_Owner != null; i++)
				p_Owner = p_Owner.GetType().GetProperty(names[i]).GetValue(p_Owner, null);
			return p_Owner == null ? null : p_Owner.GetType().GetProperty(names[names.Length - 1]);
		}

		public static object Get(object p_Root, string p_sPath)
		{
			object owner;
			PropertyInfo property = Resolve(p_Root, p_sPath, out owner);
			return property == null ? null : property.GetValue(owner, null);
		}

		/// <summary>
		/// Sets the property, converting the value to its type (a FormatException when it does not convert).
		/// </summary>
		public static void Set(object p_Root, string p_sPath, object p_Value)
		{
			object owner;
			PropertyInfo property = Resolve(p_Root, p_sPath, out owner);
			property.SetValue(owner, Converter.ChangeType(p_Value, property.PropertyType), null);
		}
	}
}
