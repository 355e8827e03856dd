// Stand-in for the product's platform: the database is one ADO.NET DataSet read with its schema from the
// data file; every change is written to a working copy beside it, read instead of the seed when present.
namespace Welririx.Core.Data
{
	using System.Configuration;
	using System.Data;
	using System.IO;

	/// <summary>
	/// The database stand-in.
	/// </summary>
	public static class Database
	{
		private static DataSet m_Data;
		private static string m_sWorkingCopy;

		/// <summary>
		/// The data, opened from the BillingData setting on first use.
		/// </summary>
		public static DataSet Data
		{
			get
			{
				if (m_Data == null)
					Open(ServerApplication.MapPath(ConfigurationManager.AppSettings["BillingData"] ?? "App_Data/Billing.xml"));
				return m_Data;
			}
		}

		/// <summary>
		/// Opens the data file, or its working copy (name.run.xml) when there is one.
		/// </summary>
		public static void Open(string p_sDataFile)
		{
			m_sWorkingCopy = Path.ChangeExtension(p_sDataFile, ".run.xml");
			DataSet data = new DataSet();
			data.ReadXml(File.Exists(m_sWorkingCopy) ? m_sWorkingCopy : p_sDataFile, XmlReadMode.ReadSchema);
			m_Data = data;
		}

		/// <summary>
		/// Writes the data to the working copy.
		/// </summary>
		public static void Save()
		{
			lock (m_Data)
			{
				m_Data.WriteXml(m_sWorkingCopy, XmlWriteMode.WriteSchema);
			}
		}
	}
}
