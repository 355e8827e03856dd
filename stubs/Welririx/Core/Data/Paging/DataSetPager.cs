// Stand-in for the product's platform: the tables a load returns.
namespace Welririx.Core.Data.Paging
{
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	/// <summary>
	/// The tables of a load.
	/// </summary>
	public class DataSetPager
	{
		private readonly List<PagerTable> m_Tables;

		public DataSetPager(params DataTable[] p_Tables)
		{
			m_Tables = p_Tables.Select(t => new PagerTable(t)).ToList();
		}

		public IList<PagerTable> Tables
		{
			get { return m_Tables; }
		}
	}

	/// <summary>
	/// One table of a pager.
	/// </summary>
	public class PagerTable
	{
		public PagerTable(DataTable p_Table)
		{
			DataTable = p_Table;
		}

		public DataTable DataTable { get; private set; }

		public DataRowCollection Rows
		{
			get { return DataTable.Rows; }
		}
	}
}
