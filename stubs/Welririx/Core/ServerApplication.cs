// Stand-in for the product's platform: the server's clock, component factory, local strings and paths.
namespace Welririx.Core
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Resources;
	using Welririx.Core.AccessControl;

	/// <summary>
	/// Server-wide services.
	/// </summary>
	public static class ServerApplication
	{
		/// <summary>
		/// Local strings of the applets.
		/// </summary>
		public static readonly LocalStrings Strings = new LocalStrings();

		public static DateTime GetDateNow()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// Creates the class whose full name is the moniker, from the loaded assemblies or the assembly
		/// named by the moniker's namespace; null when there is none.
		/// </summary>
		public static object NewComponent(string p_sMoniker, User p_User)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(p_sMoniker)).FirstOrDefault(t => t != null)
				?? Type.GetType(p_sMoniker + ", " + p_sMoniker.Substring(0, Math.Max(0, p_sMoniker.LastIndexOf('.'))));
			return type == null ? null : Activator.CreateInstance(type);
		}

		/// <summary>
		/// The file behind an application path such as "~/App_Data/Billing.xml", under the program's
		/// folder (the web root when hosted).
		/// </summary>
		public static string MapPath(string p_sPath)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_sPath.TrimStart('~', '/'));
		}
	}

	/// <summary>
	/// Local strings: the string resources that sit beside each class.
	/// </summary>
	public class LocalStrings
	{
		/// <summary>
		/// Finds the id in the local strings of the source's class and formats it with the arguments.
		/// </summary>
		public Result LoadLocalString(ref string p_sText, object p_Source, string p_sID, params string[] p_Args)
		{
			string text = null;
			try
			{
				text = new ResourceManager(p_Source.GetType()).GetString(p_sID);
			}
			catch (MissingManifestResourceException)
			{}
			if (text == null)
				return new Result(this, 1, ResultSeverity.Error, "Local string " + p_sID + " not found for " + p_Source.GetType().Name + ".");
			p_sText = p_Args != null && p_Args.Length > 0 ? string.Format(text, p_Args) : text;
			return Result.Success;
		}
	}
}
