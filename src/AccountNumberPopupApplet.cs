using System;
using System.Data;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Popup that lists the accounts whose number matches a pattern, for one to be chosen.
	/// </summary>
	public class AccountNumberPopupApplet : ChildVisualApplet
	{
		#region ResultCodes

		public struct ResultCodesApplet
		{
			public const long NULLComponent = 0;
			public const long NOTFOUNDControl = 1;
		}

		#endregion

		#region Constants

		private const string m_ACCOUNT = "Account";
		private const string m_PAGEURL = "/AccountNumberPopup.aspx";
		private const string m_ACCOUNTGrid = "grdAccount";
		private const int m_WIDTH = 500;
		private const int m_HEIGHT = 400;
		private const string m_TITLE = "Account Number Popup";

		#endregion

		#region Properties

		protected override string PageUrl
		{
			get { return this.PagePath + m_PAGEURL; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the popup for the accounts matching the number.
		/// </summary>
		public Result InitView(string p_sAccountNumber)
		{
			Result l_Result = Result.Success;
			IAccount l_Account = CompList.GetByID(m_ACCOUNT) as IAccount;
			if (l_Account != null)
			{
				l_Account.Number = p_sAccountNumber;
				l_Result += OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, m_TITLE);
			}
			else
				l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component Account in InitView().");
			return l_Result;
		}

		/// <summary>
		/// Lists the accounts matching the number in the search field.
		/// </summary>
		public Result onClickSearch()
		{
			return LoadDataTable();
		}

		/// <summary>
		/// Closes with the grid's state once a row is chosen.
		/// </summary>
		public Result onClickSelect()
		{
			Result l_Result = Result.Success;
			GridState l_Grid = GetControlValueContaining(m_ACCOUNTGrid) as GridState;
			if (l_Grid != null && l_Grid.SelectedRows.Count > 0)
				l_Result += CloseModalView(true, l_Grid);
			return l_Result;
		}

		#endregion

		#region Protected Methods

		protected override Result SetDefaultValues()
		{
			Result l_Result = Result.Success;
			l_Result += base.SetDefaultValues();
			if (l_Result.IsSuccess)
				CompList.Add(NewComponent("Welririx.Billing.Account", CurrentUser), m_ACCOUNT);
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

		#endregion

		#region Private Methods

		/// <summary>
		/// Fills the grid with the matching accounts, in columns named Account.AccountKey, Account.Number
		/// and Account.Name.
		/// </summary>
		private Result LoadDataTable()
		{
			Result l_Result = Result.Success;
			Account l_Account = CompList.GetByID(m_ACCOUNT) as Account;
			GridState l_Grid = GetControlValueContaining(m_ACCOUNTGrid) as GridState;
			if (l_Account != null && l_Grid != null)
			{
				DataTable l_dtGrid = l_Account.Search(l_Account.Number);
				foreach (DataColumn l_Column in l_dtGrid.Columns)
					l_Column.ColumnName = m_ACCOUNT + "." + l_Column.ColumnName;
				l_Grid.AddData(l_dtGrid);
			}
			else
				l_Result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null component Account or grid in LoadDataTable().");
			return l_Result;
		}

		#endregion
	}
}
