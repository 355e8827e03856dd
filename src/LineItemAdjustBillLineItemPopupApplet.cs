/*
 * Runs a modal popup that searches bill line items and returns the user's chosen rows to the
 * parent applet. A single AccountTransaction component, registered in CompList by
 * SetDefaultValues, carries the search filters: InitView fills it from the parent's values and
 * opens the page, and InitialLoad and onClickSearch feed the bill number between it and the bill
 * key edit box. LoadAccountTransactions turns the component's fields into query operators,
 * LoadDataTable folds the returned transactions into one row per line item with a summed amount,
 * and BindGrid pushes that table into the live grid or its cached state. Errors are added into a
 * Result with +=, and several steps run only while that Result is still a success.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	/// <summary>
	/// Applet for Line Item Adjustments Applet.
	/// </summary>
    public class LineItemAdjustBillLineItemPopupApplet : ChildVisualApplet
    {
        #region ResultCodes
        /// <summary>
        /// Error codes this applet attaches to the Results it raises, so callers can tell which
        /// kind of failure happened.
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary>
            /// NULLComponent is also used for the missing-grid error in BindGrid.
            /// </summary>
            public const long NULLComponent = 0;
            /// <summary>
            /// Raised when building the filters or running the transaction load throws inside
            /// LoadAccountTransactions.
            /// </summary>
            public const long FAILEDOperation = 1;
            /// <summary>
            /// Raised by LoadDataTable when LoadAccountTransactions reports a failure.
            /// </summary>
            public const long FAILEDLoad = 2;
            /// <summary>
            /// Raised by onClickSearch when reading the bill key edit box returns null.
            /// </summary>
            public const long NOTFOUNDControl = 3;
        }

        #endregion

        #region Constants

        //Component
        private const string m_ACCOUNTTRANSACTION = "AccountTransaction";
        /// <summary>
        /// Monikers passed to NewComponent: the collection one is created fresh on every load, and
        /// the single one is created once in SetDefaultValues.
        /// </summary>
        private const string m_ACCOUNTTRANSACTIONSMoniker = "Welririx.Billing.AccountTransactionCollection";
        private const string m_ACCOUNTTRANSACTIONMoniker = "Welririx.Billing.AccountTransaction";

        //Page Url
        private const string m_PAGEURL = "/LineItemAdjustBillLineItemSearchPopup.aspx";

        //Product Family
        private const string m_sPRODUCTFAMILY = "Billing";

		//Controls
        private const string m_LINEITEMSETUPGrid = "grdLineItemSetup";
        /// <summary>
        /// Edit box that carries the bill number: InitialLoad writes the component's bill number
        /// into it, and onClickSearch reads it back into the component.
        /// </summary>
        private const string m_BILLKEYEditBox = "ebBillKey";

        //Page Size
        private const int m_WIDTH = 700;
        /// <summary>
        /// Width and height passed to OpenModalWindow together with the title below.
        /// </summary>
        private const int m_HEIGHT = 500;

		//Modal Title
		private const string m_TITLE = "Bill # / Line Item Popup";

        #endregion


		#region Properties

		/// <summary>
		/// Holds the page URL for the modal page
		/// </summary>
		protected override string PageUrl
		{
			get
			{
                // Builds the modal URL from the base PagePath plus the relative page name, so the
                // page must sit directly under that path.
                return this.PagePath + m_PAGEURL;
			}
        }
        #endregion


        #region Clean Up

        /// <summary>
        /// Clean the state (cookies) used for this Applet.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Only the base cleanup runs, and the AccountTransaction component kept in CompList is
            // left as it is.
            base.CleanUpStateSettings();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens the search modal. 
        /// </summary>
        /// <param name="p_sAccountNumber"></param>
        /// <param name="p_sBillNumber"></param>
        /// <param name="p_sLineItemSetupCode"></param>
        /// <returns>Success when the modal is opened.</returns>
        public Result InitView(string p_sAccountNumber, string p_sBillNumber, string p_sLineItemSetupCode)
        {
            // Errors are added into this Result rather than returned early, so one call can report
            // several problems.
            Result l_Result = Result.Success;

            // Only a null account number stops the modal from opening; an empty string passes this
            // check.
            if (p_sAccountNumber != null)
            {
                //First load everything that we sent from the parent applet
                IAccountTransaction l_AccountTransaction = CompList.GetByID(m_ACCOUNTTRANSACTION) as IAccountTransaction;
                if (l_AccountTransaction != null)
                {
                    // These values become the search filters that LoadAccountTransactions reads
                    // once the modal page loads.
                    l_AccountTransaction.Account.Number = p_sAccountNumber;
                    l_AccountTransaction.LineItem.Bill.BillNumber = p_sBillNumber;
                    l_AccountTransaction.LineItem.LineItemSetup.Code = p_sLineItemSetupCode;
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component AccountTransaction in InitView().");
                }

                // The modal opens even when the component lookup failed, and the returned Result
                // then carries both that error and the open result.
                l_Result += OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, m_TITLE);
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Account Number in InitView().");
            }

            return l_Result;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Loads the initial values and builds the initial table.
        /// </summary>
        /// <returns>Success when build succeed. Error otherwise.</returns>
        protected override Result InitialLoad()
        {
            Result l_Result = Result.Success;
            // The base load runs first, and any error it returns stops the grid load further down.
            l_Result += base.InitialLoad();

            IAccountTransaction l_AccountTransaction = CompList.GetByID(m_ACCOUNTTRANSACTION) as IAccountTransaction;

            if (l_AccountTransaction != null)
            {
                // Seeds the search box with the bill number the parent passed in, so the user sees
                // the current filter.
                l_Result += SetControlValueContaining(m_BILLKEYEditBox, l_AccountTransaction.LineItem.Bill.BillNumber);
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component AccountTransaction in InitialLoad().");
            }

            // The grid loads only when the base load and the edit box seeding both succeeded.
            if (l_Result.IsSuccess)
            {
                l_Result += LoadDataTable();
            }

            return l_Result;
        }

        /// <summary>
        /// Sets the default values on the Line Item Adjustment - Bill Line Item Applet.
        /// </summary>
        /// <returns>Success when the default values are set. Error otherwise.</returns>
        protected override Result SetDefaultValues()
        {
            Result l_Result = Result.Success;
            // Base defaults must succeed before the component is created.
            l_Result += base.SetDefaultValues();

            if (l_Result.IsSuccess)
            {
                // This is the only place the component is added to CompList; until it runs, every
                // GetByID lookup of m_ACCOUNTTRANSACTION here returns null and produces a
                // NULLComponent error.
                IAccountTransaction l_AccountTransaction = NewComponent(m_ACCOUNTTRANSACTIONMoniker, CurrentUser) as IAccountTransaction;
                if (l_AccountTransaction != null)
                {
                    CompList.Add(l_AccountTransaction, m_ACCOUNTTRANSACTION);
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL AccountTransaction object in SetDefaultValues().");
                }
            }

            return l_Result;
        }
        #endregion

        #region OnClick Methods

        /// <summary>
        /// Method that is called when the Search button is clicked.
        /// </summary>
        /// <returns>Success when succeds.</returns>
        public Result onClickSearch()
        {
            Result l_Result = Result.Success;

            // A null value is treated as the control being absent, not as an empty bill number.
            object l_BillKey= GetControlValueContaining(m_BILLKEYEditBox);

            if (l_BillKey != null)
            {
                IAccountTransaction l_AccountTransaction = CompList.GetByID(m_ACCOUNTTRANSACTION) as IAccountTransaction;
                if (l_AccountTransaction != null)
                {
                    // Only the bill number is refreshed from the page; the other filters keep the
                    // values InitView stored.
                    l_AccountTransaction.LineItem.Bill.BillNumber = Converter.CastToString(l_BillKey);
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component AccountTransaction in onClickSearch().");
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Control ebBillKey NOT FOUND in onClickSearch().");
            }

            // The grid reloads only when the bill number was stored without error.
            if (l_Result.IsSuccess)
            {
                l_Result += LoadDataTable();
            }

            return l_Result;
        }

        /// <summary>
        /// Closes the modal applet when Select button is clicked.
        /// </summary>
        /// <returns>Success when succeded.</returns>
        public Result onClickSelect()
        {
            Result l_Result = Result.Success;

            // The grid's state is read as a cached value, so the selection is available even
            // without a live Grid control.
            GridState l_CachedGrid = GetControlValueContaining(m_LINEITEMSETUPGrid) as GridState;

            // With no grid state or no selected row, nothing happens, Success is returned and the
            // modal stays open.
            if (l_CachedGrid != null && l_CachedGrid.SelectedRows.Count > 0)
            {
                // The whole grid state, selected rows included, is handed back through
                // CloseModalView.
                l_Result += CloseModalView(true, l_CachedGrid);
            }

            return l_Result;
        }

        #endregion

        #region DefaultClearRule

        /// <summary>
        /// Clears the account transaction, keeping its account number.
        /// </summary>
        /// <returns>Success when the clear succeeds.</returns>
        public override Result DefaultClearRule()
        {
            Result l_Result = Result.Success;
            IAccountTransaction l_cAccountTransaction = CompList.GetByID(m_ACCOUNTTRANSACTION) as IAccountTransaction;

            if (l_cAccountTransaction != null)
            {
                // Keeps the account number aside because Clear wipes it, and the account filter in
                // LoadAccountTransactions depends on it.
                String l_sAccountNumber = l_cAccountTransaction.Account.Number;

                l_Result += l_cAccountTransaction.Clear();

                if (l_Result.IsSuccess)
                {
                    // The number is put back only when Clear succeeded; after a failed clear it is
                    // not restored.
                    l_cAccountTransaction.Account.Number = l_sAccountNumber;
                }
            }

            // A missing component is not reported here; the method still returns Success.
            return l_Result;
        }

        #endregion

        #region Private Methods

		/// <summary>
		/// Binds the DataTable to the Line Item Setup Grid.
		/// </summary>
		/// <param name="p_AccountTransaction">DataTable to be binded.</param>
        /// <returns>Success when the Bind succeeds. Error otherwise.</returns>
		private Result BindGrid(DataTable p_AccountTransaction)
		{
			Result l_Result = Result.Success;

            // Prefers the live Grid control; when FindControl finds none, the cached GridState of
            // the same ID gets the data instead.
            Grid l_Grid = FindControl(m_LINEITEMSETUPGrid) as Grid;
			if (l_Grid != null)
			{
				// No virtual scrolling so use "AddData" method, not "SetDataSource"
				l_Grid.AddData(p_AccountTransaction);
			}
			else
			{
				GridState l_CachedGrid = GetControlValueContaining(m_LINEITEMSETUPGrid) as GridState;
				if (l_CachedGrid != null)
				{
					l_CachedGrid.AddData(p_AccountTransaction);
				}
				else
				{
					l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Not found Grid control on BindGrid().");
				}
			}
			return l_Result;
		}

        /// <summary>
        /// Loads the DataTable to the Grid Control.
        /// </summary>
        /// <returns>Success when everything is fine.</returns>
        private Result LoadDataTable()
        {
            Result l_Result = Result.Success;

            // A fresh table is built on every load; when the query returns no rows it is bound
            // with no columns and no rows.
            DataTable l_dtGrid = new DataTable();
            l_dtGrid.Rows.Clear();

            DataSetPager l_dsTransactions;

            // Get All the transactions that matches our restrictions on filter
            l_Result += LoadAccountTransactions(out l_dsTransactions);

            if(l_Result.IsSuccess)
            {
                if (l_dsTransactions.Tables[0].Rows.Count > 0)
                {
                    //for the sum by LineItemKey
                    long previousID = NullDefault.LongDefault;


                    // Column order must match the argument order of Rows.Add below, since values
                    // are placed by position.
                    l_dtGrid.Columns.Add(new DataColumn("gcBillKey", typeof(int)));
                    l_dtGrid.Columns.Add(new DataColumn("gcBillNumber", typeof(string)));
                    l_dtGrid.Columns.Add(new DataColumn("gcLineItem", typeof(string)));
                    l_dtGrid.Columns.Add(new DataColumn("gcLineItemType", typeof(string)));
                    l_dtGrid.Columns.Add(new DataColumn("gcLineItemGroup", typeof(string)));
                    l_dtGrid.Columns.Add(new DataColumn("gcService", typeof(string)));
                    l_dtGrid.Columns.Add(new DataColumn("gcValue", typeof(decimal)));
                    l_dtGrid.Columns.Add(new DataColumn("gcBillAmt", typeof(decimal)));
                    l_dtGrid.Columns.Add(new DataColumn("gcLineItemKey", typeof(long)));

                    foreach (DataRow l_drItem in l_dsTransactions.Tables[0].Rows)
                    {
                        // Adds a row only when LineItemKey changes from the previous row, so each
                        // run of adjacent rows with one key gives one grid row. For keys 5, 5, 7
                        // the grid gets two rows; a key that comes back after another key adds
                        // another row.
                        if (Converter.CastToLong(l_drItem["LineItemKey"]) != previousID)
                        {
                            previousID = Converter.CastToLong(l_drItem["LineItemKey"]);

                            // Sums TRANAMT over every row in the source table with this key, not
                            // just the current run. For key 5 with amounts 10 and -3 the value
                            // shown is 7.
                            Decimal l_sum = Convert.ToDecimal(l_dsTransactions.Tables[0].DataTable.Compute("SUM( TRANAMT )", "LineItemKey = " + previousID));

                            // Apart from the sum, each value is taken from the first row of the
                            // run.
                            l_dtGrid.Rows.Add(
                                l_drItem["BillKey"],
                                l_drItem["BillNo"],
                                l_drItem["LineItem"],
                                l_drItem["LineItemType"],
                                l_drItem["LineItemGroup"],
                                l_drItem["Service"],
                                l_sum,
                                l_drItem["BillAmt"],
                                l_drItem["LineItemKey"]);
                        }
                    }

                    // Marks every added row as unchanged before binding.
                    l_dtGrid.AcceptChanges();
                }

                l_Result += BindGrid(l_dtGrid);
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Failed Loading AccountTransaction DataSet in LoadDataTableAtRunTime().");
            }

            return l_Result;
        }

        /// <summary>
        /// Loads Account Transactions not ungrouped from AccountTransaction table matching the operators.
        /// </summary>
        /// <param name="p_dsTransactions">Returns the filtered data from AccountTransaction table.</param>
        /// <returns>Success when If the load succeds.</returns>
        private Result LoadAccountTransactions(out DataSetPager p_dsTransactions)
        {
            Result l_Result = Result.Success;

            // Set to null first so every failure path leaves a defined value; LoadDataTable reads
            // Tables only after a successful Result.
            p_dsTransactions = null;

            // A new collection component is created for each load and is used only to run the
            // query.
            IAccountTransactionCollection l_AccountTransactions = NewComponent(m_ACCOUNTTRANSACTIONSMoniker, CurrentUser) as IAccountTransactionCollection;

            if (l_AccountTransactions != null)
            {
                DBOperativeCollection l_Operators = new DBOperativeCollection();

                IAccountTransaction l_Transaction = CompList.GetByID(m_ACCOUNTTRANSACTION) as IAccountTransaction;
                if (l_Transaction != null)
                {
                    // The bill number filter is a Like match and is skipped when the number equals
                    // the null default.
                    if (!l_Transaction.LineItem.Bill.BillNumber.Equals(NullDefault.StringDefault))
                    {
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.Bill.BillNumber", ComparisonOperator.Like, l_Transaction.LineItem.Bill.BillNumber));
                    }

                    // The setup code filter needs at least one character, while the type and group
                    // filters below need at least two, so a one-character type or group code adds
                    // no filter.
                    if (l_Transaction.LineItem.LineItemSetup.Code.Length > 0)
                    {
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.LineItemSetup.Code", ComparisonOperator.Like, l_Transaction.LineItem.LineItemSetup.Code));
                    }

                    if (l_Transaction.LineItem.LineItemSetup.LineItemType.Code.Length > 1)
                    {
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.LineItemSetup.LineItemType.Code", ComparisonOperator.Like, l_Transaction.LineItem.LineItemSetup.LineItemType.Code));
                    }

                    if (l_Transaction.LineItem.LineItemSetup.LineItemGroup.Code.Length > 1)
                    {
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.LineItemSetup.LineItemGroup.Code", ComparisonOperator.Like, l_Transaction.LineItem.LineItemSetup.LineItemGroup.Code));
                    }

                    if (l_Transaction.LineItem.LineItemSetup.ServiceOption.ServiceDefinition.Service.Length > 0)
                    {
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.LineItemSetup.ServiceOption.ServiceDefinition.Service", ComparisonOperator.Like, l_Transaction.LineItem.LineItemSetup.ServiceOption.ServiceDefinition.Service));
                    }

                    // Any exception from building the designator sets, adding the account filter
                    // or running the load is turned into a FAILEDOperation error instead of
                    // escaping.
                    try
                    {
                        // Transaction designators
                        System.Collections.ArrayList alTransactionDesignators = new System.Collections.ArrayList();
                        // Limits results to these four transaction designators through an InSet
                        // operator added below.
                        alTransactionDesignators.Add(TransactionDesignator.LineItemCharge);
                        alTransactionDesignators.Add(TransactionDesignator.LineItemSetupMinimumCharge);
                        alTransactionDesignators.Add(TransactionDesignator.LineItemReduction);
                        alTransactionDesignators.Add(TransactionDesignator.LineItemTender);
                        // line item setup types
                        System.Collections.ArrayList alLineItemSetupTypes = new System.Collections.ArrayList();
                        // Limits results to line item setups of these four type indicators, also
                        // through InSet.
                        alLineItemSetupTypes.Add(LineItemSetupTypeIndicator.Discount);
                        alLineItemSetupTypes.Add(LineItemSetupTypeIndicator.Tax);
                        alLineItemSetupTypes.Add(LineItemSetupTypeIndicator.Credit);
                        alLineItemSetupTypes.Add(LineItemSetupTypeIndicator.Charge);

                        // The check uses the trimmed number, but the filter receives the number as
                        // stored, spaces included.
                        if (l_Transaction.Account.Number.Trim() != NullDefault.StringDefault)
                        {
                            l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.Bill.Account.Number", ComparisonOperator.Like, l_Transaction.Account.Number));
                        }

                        // The designator and type filters are always added, so even with every
                        // user filter empty the query stays limited to these sets.
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.TransactionDesignator", ComparisonOperator.InSet, alTransactionDesignators));
                        l_Operators.Add(new IDOperativeByCommonID(m_sPRODUCTFAMILY, "AccountTransaction.LineItem.LineItemSetup.TypeIndicator", ComparisonOperator.InSet, alLineItemSetupTypes));

                        // The collection fills the pager through the ref argument, using every
                        // operator gathered above.
                        l_Result += l_AccountTransactions.LoadAccountTransactions(l_Operators, ref p_dsTransactions);
                    }
                    catch
                    {
                        l_Result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Failed Creating DataTable in LoadAccountTransactions().");
                    }
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null component AccountTransaction in LoadAccountTransactions().");
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Component AccountTransaction Collection in LoadAccountTransactions().");
            }

            return l_Result;
        }

        #endregion
    }
}
