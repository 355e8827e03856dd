// Stand-in for the product's platform: the rows and cells of a grid.
namespace Welririx.UI.Web.Data
{
	using System.Data;

	/// <summary>
	/// One row of a grid.
	/// </summary>
	public class GridRow
	{
		public GridRow(DataRow p_Row)
		{
			Cells = new GridCellCollection(p_Row);
		}

		public GridCellCollection Cells { get; private set; }
	}

	/// <summary>
	/// The cells of a row, by position or by column name.
	/// </summary>
	public class GridCellCollection
	{
		private readonly DataRow m_Row;

		public GridCellCollection(DataRow p_Row)
		{
			m_Row = p_Row;
		}

		public GridCell this[int p_iColumn]
		{
			get { return new GridCell(m_Row[p_iColumn]); }
		}

		public GridCell this[string p_sColumn]
		{
			get { return new GridCell(m_Row[p_sColumn]); }
		}

		public GridCell GetByInternalColumnID(string p_sColumn)
		{
			return this[p_sColumn];
		}
	}

	/// <summary>
	/// One cell of a grid.
	/// </summary>
	public class GridCell
	{
		public GridCell(object p_Value)
		{
			Value = p_Value;
		}

		public object Value { get; private set; }
	}
}
