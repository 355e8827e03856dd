using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// Popup that lists the ACTIVE line item setups of a type, limited to an allow list of setup keys
	/// when it is not empty, for one to be chosen.
	/// </summary>
	public class LineItemSearchApplet : SearchPopupApplet
	{
		#region Constants

		private const string m_PAGEURL = "/LineItemSearch.aspx";
		private const string m_SVTypeIndicator = "TypeIndicator";
		private const string m_SVAllowList = "AllowList";
		private const string m_SVCode = "Code";
		private const int m_WIDTH = 500;
		private const int m_HEIGHT = 400;
		private const string m_TITLE = "Line Item Search";

		#endregion

		public LineItemSearchApplet() : base("LineItemSetup", "grdLineItemSetup")
		{}

		#region Properties

		protected override string PageUrl
		{
			get { return this.PagePath + m_PAGEURL; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the popup for the setups of the type, the current code chosen.
		/// </summary>
		public Result InitView(LineItemSetupTypeIndicator p_TypeIndicator, string p_sCode, bool p_bActiveOnly,
			string p_sBillingFamily, ArrayList p_AllowList, bool p_bSingleSelect)
		{
			SaveStateValue(m_SVTypeIndicator, p_TypeIndicator);
			SaveStateValue(m_SVAllowList, p_AllowList);
			SaveStateValue(m_SVCode, p_sCode);
			return OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, m_TITLE);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Fills the grid with the matching setups, in columns LineItemSetup.Code, .Description and
		/// .LineItemSetupKey, the row of the current code chosen.
		/// </summary>
		protected override Result LoadDataTable()
		{
			Result l_Result = Result.Success;
			ILineItemSetup l_Search = SearchComponent as ILineItemSetup;
			if (l_Search != null && Grid != null)
			{
				ArrayList l_AllowList = (ArrayList)GetStateValue(m_SVAllowList);
				DataTable l_dtGrid = new DataTable();
				l_dtGrid.Columns.Add(new DataColumn("LineItemSetup.Code", typeof(string)));
				l_dtGrid.Columns.Add(new DataColumn("LineItemSetup.Description", typeof(string)));
				l_dtGrid.Columns.Add(new DataColumn("LineItemSetup.LineItemSetupKey", typeof(int)));
				int l_iChosen = -1;
				foreach (DataRow l_drSetup in Database.Data.Tables["LineItemSetup"].Select(
					"Status = 'ACTIVE' AND TypeIndicator = " + (int)(LineItemSetupTypeIndicator)GetStateValue(m_SVTypeIndicator)))
				{
					string l_sCode = Converter.CastToString(l_drSetup["Code"]);
					if ((l_AllowList.Count == 0 || l_AllowList.Contains(l_drSetup["LineItemSetupKey"]))
						&& (l_Search.Code.Length == 0 || IDOperativeByCommonID.IsLike(l_sCode, l_Search.Code)))
					{
						if (l_sCode == Converter.CastToString(GetStateValue(m_SVCode)))
							l_iChosen = l_dtGrid.Rows.Count;
						l_dtGrid.Rows.Add(l_sCode, l_drSetup["Description"], l_drSetup["LineItemSetupKey"]);
					}
				}
				Grid.AddData(l_dtGrid);
				Grid.Select(l_iChosen);
			}
			else
				l_Result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Null component LineItemSetup or grid in LoadDataTable().");
			return l_Result;
		}

		#endregion
	}
}
