// Stand-in for the product's platform: a business component whose fields are kept in a row of its table.
namespace Welririx.Core.Business
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using Welririx.Core.Data;

	/// <summary>
	/// What every business component does.
	/// </summary>
	public interface IBusinessComponent
	{
		Result LoadByKey();
		Result LoadByID();
		Result Clear();
		Result CopyFrom(object p_Other);
	}

	/// <summary>
	/// A component over one row of its table, with child components of its own.
	/// </summary>
	public abstract class BusinessComponent : IBusinessComponent
	{
		#region Fields

		private readonly string m_sTable;
		private readonly string m_sKeyColumn;
		private readonly string m_sIDColumn;
		private DataRow m_Row;
		private Dictionary<string, BusinessComponent> m_Children = new Dictionary<string, BusinessComponent>();

		/// <summary>
		/// The result code of a LoadByID that matches more than one row.
		/// </summary>
		public const long TOOMANYRecords = 2016;

		#endregion

		#region Constructor

		/// <param name="p_sTable">the table of the component</param>
		/// <param name="p_sKeyColumn">the key column</param>
		/// <param name="p_sIDColumn">the user-facing ID column</param>
		protected BusinessComponent(string p_sTable, string p_sKeyColumn, string p_sIDColumn)
		{
			m_sTable = p_sTable;
			m_sKeyColumn = p_sKeyColumn;
			m_sIDColumn = p_sIDColumn;
			m_Row = Table.NewRow();
		}

		#endregion

		#region Fields of the row

		/// <summary>
		/// The component's table.
		/// </summary>
		public DataTable Table
		{
			get { return Database.Data.Tables[m_sTable]; }
		}

		protected T Get<T>(string p_sColumn)
		{
			object value = m_Row[p_sColumn];
			if (typeof(T) == typeof(string))
				return (T)(object)Converter.CastToString(value);
			return value is DBNull ? default(T) : (T)Converter.ChangeType(value, typeof(T));
		}

		protected void Set(string p_sColumn, object p_Value)
		{
			m_Row[p_sColumn] = p_Value is Enum ? Convert.ToInt32(p_Value, CultureInfo.InvariantCulture) : (p_Value ?? DBNull.Value);
		}

		/// <summary>
		/// The child component under a name, created empty on first use.
		/// </summary>
		protected T Child<T>(string p_sName) where T : BusinessComponent, new()
		{
			BusinessComponent child;
			if (!m_Children.TryGetValue(p_sName, out child))
				m_Children[p_sName] = child = new T();
			return (T)child;
		}

		#endregion

		#region Loading

		/// <summary>
		/// Loads the row whose key equals this one's; success marked no-data-found when there is none.
		/// </summary>
		public virtual Result LoadByKey()
		{
			string key = Converter.CastToString(m_Row[m_sKeyColumn]);
			return Fill(Table.Rows.Cast<DataRow>().Where(r => Converter.CastToString(r[m_sKeyColumn]) == key).ToList());
		}

		/// <summary>
		/// Loads the row whose ID is LIKE what this one holds: none gives a success marked
		/// no-data-found, more than one the error 2016.
		/// </summary>
		public virtual Result LoadByID()
		{
			string id = Converter.CastToString(m_Row[m_sIDColumn]);
			List<DataRow> rows = Search(id).Rows.Cast<DataRow>().ToList();
			if (rows.Count > 1)
				return new Result(this, TOOMANYRecords, ResultSeverity.Error, "Too many records match " + id + ".");
			return Fill(rows);
		}

		/// <summary>
		/// The rows of the table whose ID is LIKE the pattern; all rows for an empty pattern.
		/// </summary>
		public DataTable Search(string p_sPattern)
		{
			DataTable found = Table.Clone();
			foreach (DataRow row in Table.Rows)
				if (p_sPattern.Length == 0 || IDOperativeByCommonID.IsLike(Converter.CastToString(row[m_sIDColumn]), p_sPattern))
					found.ImportRow(row);
			return found;
		}

		private Result Fill(List<DataRow> p_Rows)
		{
			if (p_Rows.Count == 0)
				return Result.NoDataFound;
			m_Row.ItemArray = p_Rows[0].ItemArray;
			m_Children.Clear();
			return LoadChildren();
		}

		/// <summary>
		/// Loads the child components after the row was filled.
		/// </summary>
		protected virtual Result LoadChildren()
		{
			return Result.Success;
		}

		#endregion

		#region Clear, copy and save

		public virtual Result Clear()
		{
			m_Row = Table.NewRow();
			m_Children.Clear();
			return Result.Success;
		}

		/// <summary>
		/// Copies the fields and the child components of another component of the same kind.
		/// </summary>
		public Result CopyFrom(object p_Other)
		{
			BusinessComponent other = (BusinessComponent)p_Other;
			m_Row.ItemArray = other.m_Row.ItemArray;
			m_Children = new Dictionary<string, BusinessComponent>();
			foreach (KeyValuePair<string, BusinessComponent> child in other.m_Children)
			{
				BusinessComponent copy = (BusinessComponent)Activator.CreateInstance(child.Value.GetType());
				copy.CopyFrom(child.Value);
				m_Children[child.Key] = copy;
			}
			return Result.Success;
		}

		/// <summary>
		/// Inserts the row, with the next key when it has none (1 or less), or updates it; then writes
		/// the database.
		/// </summary>
		protected Result Save()
		{
			lock (Database.Data)
			{
				if (Converter.CastToLong(m_Row[m_sKeyColumn]) <= 1)
					m_Row[m_sKeyColumn] = Math.Max(1, Table.Rows.Cast<DataRow>().Select(r => Converter.CastToLong(r[m_sKeyColumn])).DefaultIfEmpty().Max()) + 1;
				string key = Converter.CastToString(m_Row[m_sKeyColumn]);
				DataRow row = Table.Rows.Cast<DataRow>().FirstOrDefault(r => Converter.CastToString(r[m_sKeyColumn]) == key);
				if (row == null)
					Table.Rows.Add(row = Table.NewRow());
				row.ItemArray = m_Row.ItemArray;
				Database.Save();
			}
			return Result.Success;
		}

		#endregion
	}
}
