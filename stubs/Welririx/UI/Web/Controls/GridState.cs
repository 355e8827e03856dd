// Stand-in for the product's platform: a grid's data and its chosen rows.
namespace Welririx.UI.Web.Controls
{
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using Welririx.UI.Web.Data;

	/// <summary>
	/// The data of a grid and the rows chosen in it.
	/// </summary>
	public class GridState
	{
		private readonly List<int> m_Selected = new List<int>();

		public GridState()
		{
			Data = new DataTable();
		}

		public GridState(DataTable p_Data, int p_iSelected)
		{
			Data = p_Data;
			Select(p_iSelected);
		}

		public DataTable Data { get; private set; }

		public IList<GridRow> SelectedRows
		{
			get { return m_Selected.Where(i => i >= 0 && i < Data.Rows.Count).Select(i => new GridRow(Data.Rows[i])).ToList(); }
		}

		public bool IsSelected(int p_iRow)
		{
			return m_Selected.Contains(p_iRow);
		}

		/// <summary>
		/// Shows new data, with no row chosen.
		/// </summary>
		public void AddData(DataTable p_Data)
		{
			Data = p_Data;
			m_Selected.Clear();
		}

		/// <summary>
		/// Chooses one row in place of those chosen before (none for -1).
		/// </summary>
		public void Select(int p_iRow)
		{
			m_Selected.Clear();
			m_Selected.Add(p_iRow);
		}
	}
}
