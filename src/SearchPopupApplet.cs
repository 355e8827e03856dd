using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// A popup that lists rows in a grid for one to be chosen: Search lists them again, Select closes
	/// with the grid's state once a row is chosen.
	/// </summary>
	public abstract class SearchPopupApplet : ChildVisualApplet
	{
		#region ResultCodes

		public struct ResultCodesApplet
		{
			public const long NULLComponent = 0;
			public const long NOTFOUNDControl = 1;
		}

		#endregion

		private readonly string m_sComponent;
		private readonly string m_sGrid;

		/// <param name="p_sComponent">the Billing component the search field is bound to</param>
		/// <param name="p_sGrid">the grid's control ID</param>
		protected SearchPopupApplet(string p_sComponent, string p_sGrid)
		{
			m_sComponent = p_sComponent;
			m_sGrid = p_sGrid;
		}

		#region Properties

		/// <summary>
		/// The component the search field is bound to.
		/// </summary>
		protected object SearchComponent
		{
			get { return CompList.GetByID(m_sComponent); }
		}

		protected GridState Grid
		{
			get { return GetControlValueContaining(m_sGrid) as GridState; }
		}

		#endregion

		#region OnClick Methods

		public Result onClickSearch()
		{
			return LoadDataTable();
		}

		public Result onClickSelect()
		{
			Result l_Result = Result.Success;
			if (Grid != null && Grid.SelectedRows.Count > 0)
				l_Result += CloseModalView(true, Grid);
			return l_Result;
		}

		#endregion

		#region Protected Methods

		protected override Result SetDefaultValues()
		{
			Result l_Result = Result.Success;
			l_Result += base.SetDefaultValues();
			if (l_Result.IsSuccess)
				CompList.Add(NewComponent("Welririx.Billing." + m_sComponent, CurrentUser), m_sComponent);
			return l_Result;
		}

		protected override Result InitialLoad()
		{
			Result l_Result = Result.Success;
			l_Result += base.InitialLoad();
			if (l_Result.IsSuccess)
				l_Result += LoadDataTable();
			return l_Result;
		}

		/// <summary>
		/// Fills the grid with the rows that match.
		/// </summary>
		protected abstract Result LoadDataTable();

		#endregion
	}
}
