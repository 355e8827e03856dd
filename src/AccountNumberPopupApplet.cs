using System;
using System.Data;
using Welririx.Core;

namespace Welririx.Billing
{
	/// <summary>
	/// Popup that lists the accounts whose number matches a pattern, for one to be chosen.
	/// </summary>
	public class AccountNumberPopupApplet : SearchPopupApplet
	{
		#region Constants

		private const string m_ACCOUNT = "Account";
		private const string m_PAGEURL = "/AccountNumberPopup.aspx";
		private const int m_WIDTH = 500;
		private const int m_HEIGHT = 400;
		private const string m_TITLE = "Account Number Popup";

		#endregion

		public AccountNumberPopupApplet() : base(m_ACCOUNT, "grdAccount")
		{}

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
			IAccount l_Account = SearchComponent as IAccount;
			if (l_Account != null)
			{
				l_Account.Number = p_sAccountNumber;
				l_Result += OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, m_TITLE);
			}
			else
				l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component Account in InitView().");
			return l_Result;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Fills the grid with the matching accounts, in columns named Account.AccountKey, Account.Number
		/// and Account.Name.
		/// </summary>
		protected override Result LoadDataTable()
		{
			Result l_Result = Result.Success;
			Account l_Account = SearchComponent as Account;
			if (l_Account != null && Grid != null)
			{
				DataTable l_dtGrid = l_Account.Search(l_Account.Number);
				foreach (DataColumn l_Column in l_dtGrid.Columns)
					l_Column.ColumnName = m_ACCOUNT + "." + l_Column.ColumnName;
				Grid.AddData(l_dtGrid);
			}
			else
				l_Result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null component Account or grid in LoadDataTable().");
			return l_Result;
		}

		#endregion
	}
}
