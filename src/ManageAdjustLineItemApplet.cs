/*
 * Drives a line item adjustment page around one adjustment component, created with the page
 * defaults and stored in the component list, which the handlers fetch and update. Input arrives
 * through edit-box change events and child popups, and each popup is answered by a closing handler
 * that copies the chosen grid row into the adjustment. Saving checks account, bill, line item,
 * adjusted-by employee and adjustment type in a chain, then asks for a Yes/No confirmation; Yes
 * applies the adjustment or sends it to an approval popup. A state value set when the page is
 * opened as a modal on one line item changes how clearing and closing work.
 */
namespace Welririx.Billing
{
	using System;
	using System.Data;
	using System.Collections;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Data;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web.Controls;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Core.Data.Paging;
	using Welririx.Core.Collections;
	using Welririx.Core.Business;
	using Welririx.Core.AccessControl;


	/// <summary>
	/// Handlers look up the adjustment under m_ADJUSTMENT on each call rather than caching it, so
	/// whatever the component list holds at that moment is what gets read and changed. Most
	/// handlers answer a missing entry with a NULLComponent error result.
	/// </summary>
	public class ManageAdjustLineItemApplet : ChildVisualApplet
	{

	#region Constants

		/// <summary>
		/// Relative page name; PageUrl joins it to base.PagePath with a slash, and both InitView
		/// overloads open that URL.
		/// </summary>
		private const string	m_PAGEUrl						= "AdjustLineItem.aspx";
		private const string	m_TITLE							= "Line Item Adjustment";
		/// <summary>
		/// Pixel size passed to OpenModalWindow by InitView(long); the parameterless InitView does
		/// not use it.
		/// </summary>
		private const int		m_WIDTH							= 700;
		private const int		m_HEIGHT						= 580;

		/// <summary>
		/// Key under which SetDefaultValues stores the adjustment in CompList and under which the
		/// handlers fetch it back.
		/// </summary>
		private const string	m_ADJUSTMENT					= "Adjustment";

		/// <summary>
		/// Component monikers handed to NewComponent. Each result is cast with "as", so a component
		/// of another type comes back as null.
		/// </summary>
		private const string	m_ADJUSTMENTMoniker				= "Welririx.Billing.Adjustment";
		private const string	m_LINEITEMSETUPSMoniker			= "Welririx.Billing.LineItemSetupCollection";
		private const string	m_LINEITEMMoniker				= "Welririx.Billing.LineItem";
		private const string	m_APPROVALLINKSMoniker			= "Welririx.Billing.ApprovalLinkCollection";

		/// <summary>
		/// Child applets opened through CallChildApplet; each call passes an EventDelegate naming
		/// the handler that runs when the popup closes.
		/// </summary>
		private const string	m_ACCOUNTNUMBERPOPUPApplet			= "Welririx.Billing.AccountNumberPopupApplet";
		private const string	m_BILLNUMBERLINEITEMApplet			= "Welririx.Billing.LineItemAdjustBillLineItemPopupApplet";
		private const string	m_ADJUSTMENTTYPEPOPUPApplet			= "Welririx.Billing.LineItemSearchApplet";
		private const string	m_ADJUSTMENTAPPROVALApplet			= "Welririx.Billing.AdjustLineItemApprovalPopupApplet";

		/// <summary>
		/// Control IDs read and written through the page helpers. Passing one of them to
		/// DisplayMessage attaches the message to that control instead of opening a message box.
		/// </summary>
		private const string	m_ACCOUNTNUMBEREditBox				= "ebAccountNumber";
		private const string	m_BILLNUMBEREditBox					= "ebBillNumber";
		private const string	m_LINEITEMEditBox					= "ebLineItem";
		private const string	m_ADJUSTEDBYEditBox					= "ebAdjustedBy";
		private const string	m_ADJUSTEDBYNAMEEditBox				= "ebAdjustedByName";
		private const string	m_ADJUSTMENTTYPEEditBox				= "ebAdjustmentType";
		private const string	m_TRANSACTIONDESIGNATORDropDown		= "ddbTransactionDesignator";
		private const string	m_REASONEditBox						= "ebReason";
		private const string	m_PRIORITYEditBox					= "ebPriority";
		private const string	PRIORITY_DESCRIPTION_EDITBOX		= "ebPriorityDescription";
		private const string	m_AMOUNTEditBox						= "ebAmount";
		private const string	m_SAVEButton						= "btnSave";

		/// <summary>
		/// State key set only by InitView(long) and cleared in CleanUpStateSettings. Only its
		/// presence is tested: when it is set, Clear keeps the line item, and success or approval
		/// closes the modal view instead of staying on the page.
		/// </summary>
		private const string	m_SVAdjustLineItemCaller		= "AdjustLineItemCaller";
		private const string	m_SVApprovalAdded				= "ApprovalAdded";

	#endregion


	#region Enumerations

		/// <summary>
		/// Designation codes of an adjustment type. The handlers compare
		/// AdjustmentTypeSetup.Designation with the text Converter gives for CR or DB to choose
		/// credit or debit wording and the sign of the amount.
		/// </summary>
		public enum LineItemSetupDesignation{ CR = 0, DB };

		/// <summary>
		/// Codes for this applet's own error results: NULLComponent for a missing component,
		/// NOTFOUNDControl when a control value comes back null, NOTFOUNDData when a preset line
		/// item is not found, FAILEDLoad when bills cannot be loaded, and FAILEDOperation when a
		/// message cannot be shown.
		/// </summary>
		public struct ResultCodesApplet
		{
			public const long NULLComponent			= 0;
			public const long FAILEDOperation		= 1;
			public const long NOTFOUNDControl		= 2;
			public const long NOTFOUNDData			= 3;
			public const long FAILEDLoad			= 4;
		}
	#endregion


	#region Public Properties

		protected override string PageUrl
		{
			get
			{
				return base.PagePath + "/" + m_PAGEUrl;
			}
		}
	#endregion


	#region Constructors

		public ManageAdjustLineItemApplet() : base ()
		{}

	#endregion


	#region ChildVisualApplet Implementation

		/// <summary>
		/// Runs the base defaults first and creates the adjustment only if they succeeded. If
		/// NewComponent returns something that is not an IAdjustment, nothing is stored and later
		/// handlers report NULLComponent. The validation mode is set whatever the base result.
		/// </summary>
		protected override Core.Result SetDefaultValues()
		{
			Core.Result res = Core.Result.Success;
			res += base.SetDefaultValues();

			PageValidationMode = Welririx.UI.Web.PageValidationMode.ClientAndServer;

			if (res.IsSuccess)
			{
				Welririx.Billing.IAdjustment adj = NewComponent(m_ADJUSTMENTMoniker, CurrentUser) as Welririx.Billing.IAdjustment;
				if (adj != null)
					CompList.Add(adj, m_ADJUSTMENT);
			}
			return res;
		}


		/// <summary>
		/// Clears both state values after the base cleanup. A later opening of the page therefore
		/// starts without the caller marker and uses the standalone clear and close behaviour.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue( m_SVAdjustLineItemCaller );
			ClearStateValue( m_SVApprovalAdded );
		}


		/// <summary>
		/// Initializes the view
		/// </summary>
		public override Core.Result InitView()
		{
			// Only points the view at the page. No line item key or caller marker is set here, so
			// the page opens in standalone mode: Clear empties everything, and a finished
			// adjustment disables the save button.
			Core.Result res = Core.Result.Success;

			if (res.IsSuccess)
				res += SetViewPage(PageUrl);

			return res;
		}

		/// <summary>
		/// Opens the page as a modal on one line item. The key is written into the adjustment
		/// before the window opens, so InitialLoad finds it, loads that line item and locks the
		/// account, bill and line item boxes.
		/// </summary>
		public Core.Result InitView(long p_iLineItemKey)
		{
			Core.Result		res = Core.Result.Success;

			if( res.IsSuccess )
			{
				IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

				if ( Adjustment != null )
				{
					Adjustment.LineItem.LineItemKey = p_iLineItemKey;
					// Marks the modal launch. The stored page title is never read back; only the
					// existence of the value is checked.
					SaveStateValue( m_SVAdjustLineItemCaller, LineItemSetupDefaultInfoViewerApplet.PAGE_TITLE );
					res += OpenModalWindow( PageUrl , m_WIDTH, m_HEIGHT, m_TITLE );
				}
				else
					res += new Core.Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in InitView().");
			}

			return res;
		}

		/// <summary>
		/// The order matters. The page is rendered first so that a preset line item is loaded
		/// before the designator drop-down computes the maximum adjustment from that line item's
		/// transactions. Only then is the adjustment stamped with the server date and the current
		/// user's employee ID.
		/// </summary>
		protected override Core.Result InitialLoad()
		{
			Core.Result res = Core.Result.Success;
			res += base.InitialLoad();

			if (res.IsSuccess)
				res += RenderAdjustLineItemPage();

			if (res.IsSuccess)
				res += FillTransactionDesignatorDropDownBox();

			if (res.IsSuccess)
			{
				IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

				Adjustment.AdjustmentDateTime			= ServerApplication.GetDateNow();
				// Defaults the adjuster to the logged-in employee. If the adjusted-by field is
				// later changed, OnChangeAdjustedBy validates the new ID.
				Adjustment.AdjustedBy.EmployeeID		= CurrentUser.Employee.EmployeeID;

				res += SetControlValueContaining(m_ADJUSTEDBYNAMEEditBox, Adjustment.AdjustedBy.Name);
			}
			return res;
		}

		/// <summary>
		/// Server side event handler for the Account Number popup
		/// </summary>
		public Core.Result OnClickAccountNumberPopupSelect()
		{
			// Starts the account popup with the current account number as its search value; the
			// chosen row comes back through OnCloseAccountNumberPopup.
			Core.Result res = Core.Result.Success;
			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
				res += OpenAccountNumberPopup(Adjustment.Account.Number);
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnClickAccountNumberPopupSelect().");

			return res;
		}


		/// <summary>
		/// Reads only the first selected row, taking its key and number by column name. With no
		/// arguments, a first argument that is not a GridState, or no selected rows, it returns
		/// success and leaves the adjustment unchanged.
		/// </summary>
		public Core.Result OnCloseAccountNumberPopup(params object[] p_objAccountNo)
		{
			Core.Result res = Core.Result.Success;

			if ( p_objAccountNo !=null && p_objAccountNo.Length > 0  && p_objAccountNo[0] is GridState )
			{
				GridState gsGridState = (GridState) p_objAccountNo[0];
				if ( gsGridState.SelectedRows.Count > 0 )
				{
					IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
					if ( Adjustment != null )
					{
						Adjustment.Account.AccountKey		= Converter.CastToInt(gsGridState.SelectedRows[0].Cells["Account.AccountKey"].Value);
						Adjustment.Account.Number			= Converter.CastToString(gsGridState.SelectedRows[0].Cells["Account.Number"].Value);
					}
					else
						res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnCloseAccountNumberPopup().");
				}
			}
			return res;
		}

		/// <summary>
		/// Validation already shows its own message or opens the account popup, so the returned
		/// invalid flag is not needed here and is dropped.
		/// </summary>
		public Core.Result OnChangeAccountNumber()
		{
			Core.Result res = Core.Result.Success;
			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
			
			if ( Adjustment != null )
			{
				bool isInvalidAccountNumber = false;
				res += ValidateAccountNumber( Adjustment, out isInvalidAccountNumber ) ;
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnAccountNumberChange().");

			return res;
		}

		/// <summary>
		/// Server side event handler for the Bill Number popup
		/// </summary>
		public Core.Result OnClickBillNumberPopup()
		{
			// The bill and line item popups are the same child applet, so this handler and
			// OnClickLineItemPopup behave the same way.
			Core.Result res = Core.Result.Success;
			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
			
			if ( Adjustment != null )
				res += OpenBillNumberLineItemPopup(Adjustment);
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnClickBillNumberPopup().");

			return res;
		}

		/// <summary>
		/// Called by the client popup after the user make a selecttion.
		/// </summary>
		/// <param name="p_objParams">X:0: GridState</param>
		public Core.Result OnBillNumberLineItemPopupClose(params object[] p_objParams)
		{
			// Cells are read by position here, unlike in the other popups: 0 is the bill key, 1
			// the bill number, 2 the line item setup code and 8 the line item key. The bill number
			// box is filled first, and the adjustment is updated only if that succeeds.
			Core.Result res = Welririx.Core.Result.Success;

			if ( p_objParams !=null && p_objParams.Length > 0  && p_objParams[0] is GridState )
			{
				GridState gsGridState = (GridState) p_objParams[0];
				if ( gsGridState.SelectedRows.Count > 0 )
				{
					IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
					if ( Adjustment != null )
					{
						res += SetControlValueContaining(m_BILLNUMBEREditBox, Converter.CastToString( gsGridState.SelectedRows[0].Cells[1].Value ));
						if ( res.IsSuccess )
						{
							Adjustment.LineItem.Bill.BillKey						= Converter.CastToInt( gsGridState.SelectedRows[0].Cells[0].Value );
							Adjustment.LineItem.LineItemSetup.Code					= Converter.CastToString( gsGridState.SelectedRows[0].Cells[2].Value );
							// A key above 1 makes ValidateLineItem accept the line item later
							// without another lookup.
							Adjustment.LineItem.LineItemKey							= Converter.CastToLong( gsGridState.SelectedRows[0].Cells[8].Value );
							// The chosen line item's default adjustment setup becomes the proposed
							// adjustment type.
							res += Adjustment.AdjustmentTypeSetup.CopyFrom(Adjustment.LineItem.LineItemSetup.DefaultAdjustmentSetup);
						}
					}
					else
						res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnBillNumberLineItemPopupClose().");
				}
			}
			return res;
		}

		/// <summary>
		/// Server side event handler for OnChange of the BillNumber.
		/// </summary>
		public Core.Result OnChangeBillNumber()
		{
			Core.Result res = Core.Result.Success;

			// A null value means the bill number box was not found. This is reported as
			// NOTFOUNDControl rather than treated as an empty bill number.
			object val = GetControlValueContaining(m_BILLNUMBEREditBox);
			if ( val != null )
			{	
				IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
				if ( Adjustment != null )
				{
					Adjustment.LineItem.Bill.BillNumber = Converter.CastToString(val);
					// A bill typed in drops the line item chosen before it.
					Adjustment.LineItem.LineItemKey = NullDefault.LongDefault;

					bool valid = false;
					// ValidateBillNumber loads the bill and shows its own message, so the validity
					// flag is not used here.
					res += ValidateBillNumber( Adjustment, out valid );
				}
				else
					res += new Core.Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in complist in OnChangeBillNumber().");
			}
			else
				res += new Core.Result( this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Control " + m_BILLNUMBEREditBox + " NOT FOUND in OnChangeBillNumber().");
			
			return res;
		}

		/// <summary>
		/// Server side event handler for OnChange of the LineItem field.
		/// </summary>
		public Core.Result OnChangeLineItem()
		{
			// The typed code is checked against the account and bill already on the adjustment.
			// Without an account key and a bill key above 1, ValidateLineItem points the user at
			// those boxes instead.
			Core.Result res = Core.Result.Success;
			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
			{	
				// A line item typed in is looked up by its code, not by the one chosen before it.
				Adjustment.LineItem.LineItemKey = NullDefault.LongDefault;
				bool valid = false;
				res += ValidateLineItem( Adjustment, out valid );
				if ( res.IsSuccess )
				{
					// The default adjustment type is copied only when the line item checked out
					// and that default's code, after trimming, differs from the default string. A
					// line item without a default therefore keeps any type already chosen.
					if ( valid && !Adjustment.LineItem.LineItemSetup.DefaultAdjustmentSetup.Code.Trim().Equals(NullDefault.StringDefault) )
						Adjustment.AdjustmentTypeSetup.CopyFrom(Adjustment.LineItem.LineItemSetup.DefaultAdjustmentSetup);
				}
			}
			else
				res += new Core.Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnChangeLineItem().");

			return res;
		}

		/// <summary>
		/// Server side event handler for the LineItem popup
		/// </summary>
		public Core.Result OnClickLineItemPopup()
		{
			// Opens the same bill and line item popup as the bill number button, filtered by the
			// current account, bill number and line item code.
			Core.Result res = Core.Result.Success;

			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
			
			if ( Adjustment != null )
				res += OpenBillNumberLineItemPopup(Adjustment);
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnClickLineItemPopup().");

			return res;
		}

		/// <summary>
		/// Server side event handler for OnChange of the Adjusted By field.
		/// </summary>
		public Core.Result OnChangeAdjustedBy()
		{
			// Unlike the other handlers, a missing adjustment is not reported here; the handler
			// just returns success. The validity flag is unused because ValidateAdjustedBy shows
			// its own messages.
			Core.Result		res = Core.Result.Success;
			bool			valid = false;
			IAdjustment		Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
				res += ValidateAdjustedBy( Adjustment, out valid );

			return res;
		}


		/// <summary>
		/// Server side event handler for the Adjustment Type popup
		/// </summary>
		public Core.Result OnClickAdjustmentTypePopup()
		{
			// Builds the list of line item setup keys allowed on the bill's type. The list goes to
			// the search applet together with the ADJUSTMENT type indicator, the current
			// adjustment type code and the bill type's billing family; the choice returns through
			// OnAdjustmentTypePopupClose.
			Core.Result		res = Core.Result.Success;
			IAdjustment		Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
			{
				// For a bill type whose setups have keys 12 and 40, the list passed is [12, 40].
				ArrayList lineItemSetupAllowList = new ArrayList();

				foreach( IBillTypeLineItemSetup billtypelineitemsetup in Adjustment.LineItem.Bill.BillType.BillTypeLineItemSetups )
					lineItemSetupAllowList.Add( billtypelineitemsetup.LineItemSetup.LineItemSetupKey );

				res += CallChildApplet( m_ADJUSTMENTTYPEPOPUPApplet,
										new EventDelegate( OnAdjustmentTypePopupClose ), 
										LineItemSetupTypeIndicator.ADJUSTMENT,
										Adjustment.AdjustmentTypeSetup.Code,
										true,
										Adjustment.LineItem.Bill.BillType.BillingFamily,
										lineItemSetupAllowList,
										true
										);
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnClickAdjustmentTypePopup().");

			return res;
		}


		public Core.Result OnAdjustmentTypePopupClose(params object[] p_objParams)
		{
			Core.Result res = Welririx.Core.Result.Success;

			// Same guard as the other popup closers: anything other than a GridState with a
			// selected row leaves the adjustment as it was.
			if ( p_objParams !=null && p_objParams.Length > 0  && p_objParams[0] is GridState )
			{
				GridState gsGridState = (GridState) p_objParams[0];
				if ( gsGridState.SelectedRows.Count > 0 )
				{
					IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
					if ( Adjustment != null )
					{
						// Code and key come from named columns. LoadByKey then fills in the rest
						// of the setup, including the Designation that the suffix below depends
						// on.
						Adjustment.AdjustmentTypeSetup.Code		= Converter.CastToString( gsGridState.SelectedRows[0].Cells["LineItemSetup.Code"].Value );
						Adjustment.AdjustmentTypeSetup.LineItemSetupKey	= Converter.CastToInt( gsGridState.SelectedRows[0].Cells["LineItemSetup.LineItemSetupKey"].Value );
						res += Adjustment.AdjustmentTypeSetup.LoadByKey();
						
						// The description comes from the grid row, not from the loaded setup, with
						// " (Credit)" or " (Debit)" added by designation. For example, a row
						// "Service" with designation CR shows as "Service (Credit)".
						if( Adjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.CR)) )
							Adjustment.AdjustmentTypeSetup.Description = Converter.CastToString(gsGridState.SelectedRows[0].Cells["LineItemSetup.Description"].Value) + " (Credit)";
						else if( Adjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.DB)) )
							Adjustment.AdjustmentTypeSetup.Description = Converter.CastToString(gsGridState.SelectedRows[0].Cells["LineItemSetup.Description"].Value) + " (Debit)";
						else
							Adjustment.AdjustmentTypeSetup.Description = Converter.CastToString(gsGridState.SelectedRows[0].Cells["LineItemSetup.Description"].Value);
					}
					else
						res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnAdjustmentTypePopupClose().");
				}
			}
			return res;
		}

		/// <summary>
		/// Server side event handler for OnChange of the Reason field.
		/// </summary>
		public Core.Result OnChangeReason()
		{
			// LoadByID has three outcomes. Success with no data clears the reason and flags the
			// reason box as invalid; a TOOMANYRecords failure opens a system search popup; any
			// other failure is returned as it is.
			Core.Result		res = Core.Result.Success;
			IAdjustment		Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
			{
				res += Adjustment.Reason.LoadByID();
				if ( res.IsSuccess )
				{
					if ( res.IsNoDataFound )
					{
						res += Adjustment.Reason.Clear();
						if ( res.IsSuccess )
							res += DisplayMessage("InvalidReason", m_REASONEditBox);
					}
				}
				else if (res.Code == BusinessComponent.TOOMANYRecords )
				{
					// The too-many failure is replaced by success before the search opens, so the
					// caller does not treat the ambiguous entry as an error.
					res = Core.Result.Success;
					res += SystemPopupSearch(m_ADJUSTMENTMoniker, "Adjustment.Reason.Code");
				}
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnChangeReason().");

			return res;
		}

		/// <summary>
		/// Server side event handler for OnChange of the Priority field.
		/// </summary>
		public Core.Result OnChangePriority()
		{
			// Same three-way handling as OnChangeReason, applied to the priority. Its
			// missing-adjustment message comes from the local string resources.
			Core.Result		res = Core.Result.Success;
			IAdjustment		Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
			{
				res += Adjustment.Priority.LoadByID();
				if ( res.IsSuccess)
				{
					if ( res.IsNoDataFound) 
					{
						res += Adjustment.Priority.Clear();
						if ( res.IsSuccess )
							res += DisplayMessage("InvalidPriority", m_PRIORITYEditBox);
					}
				}
				else if (res.Code == BusinessComponent.TOOMANYRecords )
				{
					res = Core.Result.Success;
					res += SystemPopupSearch(m_ADJUSTMENTMoniker, "Adjustment.Priority.Code");
				}

			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("AdjustmentNullOnChangePriority"));

			return res;
		}

		/// <summary>
		/// Server side event handler for the Priority popup
		/// </summary>
		public Core.Result OnClickPriorityPopup()
		{
			// The selection in the generic search window returns through OnClosePriorityPopup.
			Core.Result res = Core.Result.Success;

			res += OpenGenericSearchWindow( 
				new EventDelegate( OnClosePriorityPopup ),
				true,
				true,
				LoadLocalString("ApprovalPriorityPopupTitle"));

			return res;
		}

		public Core.Result OnClosePriorityPopup(params object[] p_oParams)
		{
			Core.Result res = Core.Result.Success;

			if (p_oParams != null && p_oParams.Length > 0)
			{
				// The "as" cast turns an argument that is not a GridState into null, so it is
				// ignored like an empty selection.
				GridState gridState = p_oParams[0] as GridState;
				if (gridState != null && gridState.SelectedRows.Count > 0)
				{
					IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
					if ( Adjustment != null )
					{
						// The priority is matched by the grid's "Code" column and reloaded by key.
						// Only after a successful load is its description copied into the
						// description box.
						Adjustment.Priority.Code = Converter.CastToString(gridState.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value);
						res += Adjustment.Priority.LoadByKey();
						if ( res.IsSuccess )
							res += SetControlValueContaining(PRIORITY_DESCRIPTION_EDITBOX, Adjustment.Priority.Description);
					}
					else
						res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, LoadLocalString("AdjustmentNullOnClosePriorityPopup"));
				}
			}

			return res;
		}

		/// <summary>
		/// Server side event handler for OnChange of the Amount field.
		/// </summary>
		public Core.Result OnChangeAmount()
		{
			// Only the side effect is wanted here. ConvertAmountToString rewrites the amount box
			// so its sign matches the adjustment type's designation, and the display string it
			// returns is discarded.
			Core.Result res = Core.Result.Success;
			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
			
			if ( Adjustment != null )
			{
				ConvertAmountToString(Adjustment);
			}

			return res;
		}



		/// <summary>
		///	Server side event handler for the Adjustment button.  Checks for valid BillNumber by calling the
		///	ValidateBillNumber() method.  Compares the entered BillNumber with what exist in the complist
		///	and then validates the updated amount and shows the pop up for confirmation.
		/// </summary>
		public Core.Result OnClickAdjustLineItem()
		{
			Core.Result res = Core.Result.Success;

			// When page validation fails, nothing else runs and the handler returns success,
			// leaving the validators' messages on the page.
			if ( ValidatePageControls() )
			{
				object objBillNumber = GetControlValueContaining(m_BILLNUMBEREditBox);
				if ( objBillNumber != null )
				{
				    // Plain assignment, so the confirmation result becomes the handler's result.
				    res = ValidateAmountAndConfirm(Welririx.Core.Converter.CastToString(objBillNumber));
				}
				else
					res += new Core.Result( this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Control " + m_BILLNUMBEREditBox + " NOT FOUND in OnClickAdjustLineItem()." );
			}

			return res;
		}

		/// <summary>
		/// ValidateAmountAndConfirm
		/// </summary>
		/// <param name="billNumber">string: billNumber</param>
		/// <returns>Core.Result</returns>
		private Core.Result ValidateAmountAndConfirm(string billNumber)
		{
			// Runs these steps in order: copy the bill number from the box, read the designator
			// from the drop-down, let the line item validate the amount, run the full field chain,
			// then check the line item's type. A failure at any step stops the rest, and only a
			// valid adjustment reaches the confirmation box.
			Core.Result res = Core.Result.Success;
			IAdjustment Adjustment = CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
			{
				// The box wins over the model, so a bill number typed without a change event still
				// reaches validation.
				if(Adjustment.LineItem.Bill.BillNumber != billNumber)
				{
					Adjustment.LineItem.Bill.BillNumber	= billNumber;
				}

				// The amount check needs the designator the user has selected right now.
				SetTransactionDesignator(Adjustment);
				res = Adjustment.LineItem.ValidateLineItemAdjustmentAmount( Adjustment );
				if ( res.IsSuccess )
				{
					bool valid = false;
					res += ValidateAdjustment( out valid );
					if ( res.IsSuccess)
					{
						if ( valid )
						{
							Welririx.Billing.LineItemSetupTypeIndicator lineitemtypeindicator = Adjustment.LineItem.LineItemSetup.TypeIndicator;
							Welririx.Billing.LineItemSetupOneOffOption lineitemoneofftypeindicator = Adjustment.LineItem.LineItemSetup.OneOffTypeIndicator;
                            
							// Accepts FEE, FINE, WRITEOFF, or an INVOICE whose one-off option is
							// not INDICATE. An INVOICE marked INDICATE, or any other type, gets
							// the invalid line item message instead.
							if ( lineitemtypeindicator.Equals(Welririx.Billing.LineItemSetupTypeIndicator.FEE) ||
								lineitemtypeindicator.Equals(LineItemSetupTypeIndicator.FINE) ||
								( (lineitemtypeindicator.Equals(LineItemSetupTypeIndicator.INVOICE) &&
								!lineitemoneofftypeindicator.Equals(LineItemSetupOneOffOption.INDICATE)) ||
								lineitemtypeindicator.Equals(LineItemSetupTypeIndicator.WRITEOFF) ) )
							{
								// Resolves to the three-string overload, which opens the Yes/No
								// confirmation. ConvertAmountToString also corrects the sign in
								// the amount box before the text is built.
								res += DisplayMessage("ConfirmAdjustMessage", DetermineDesignator(Adjustment), ConvertAmountToString(Adjustment));
							}
							else
							{
								// Passing the default string as the control ID sends this message
								// to an OK box, whose close runs CloseOnSuccess.
								res += DisplayMessage("InvalidLineItem", NullDefault.StringDefault);
							}
						}
					}
				}
			}
			else
				res += new Core.Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in ValidateAmountAndConfirm()" );

			return res;
		}		

		/// <summary>
		/// Runs the checks as a chain in which each one needs the previous one to succeed and pass:
		/// account, bill, line item, adjusted by, adjustment type. The account check reports
		/// invalidity rather than validity, so its flag is inverted. The out value is whatever the
		/// last check that ran set, or NullDefault.BoolDefault if the account check stopped the
		/// chain.
		/// </summary>
		private Core.Result ValidateAdjustment(out bool isValidOut)
		{
			Core.Result res						= Core.Result.Success;
			bool isInvalidAccountNumber			= false;
			bool isValid						= NullDefault.BoolDefault;
			IAdjustment Adjustment				= CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if ( Adjustment != null )
			{
				res += ValidateAccountNumber( Adjustment, out isInvalidAccountNumber );
				// A blank account number is not called invalid, so the chain goes on to the bill
				// check, which then requires no account match.
				if ( res.IsSuccess && ! isInvalidAccountNumber )
				{
					res += ValidateBillNumber( Adjustment, out isValid );
					if ( res.IsSuccess )
					{
						if ( isValid )
						{
							res += ValidateLineItem( Adjustment, out isValid );
							if ( res.IsSuccess )
							{
								if ( isValid )
								{
									res += ValidateAdjustedBy( Adjustment, out isValid );
									if ( res.IsSuccess )
									{
										if ( isValid )
											res += SetValidAdjustmentType( Adjustment, out isValid );
									}
								}
							}
						}
					}
				}
			}
			else
				res += new Core.Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in ValidateAmountAndConfirm()" );

			isValidOut = isValid;
			return res;
		}

		/// <summary>
		/// Determines whether credit or debit should be shown on confirmation pop up line
		/// </summary>
		/// <param name="adjustment">Adjustment object</param>
		private string DetermineDesignator(IAdjustment adjustment)
		{
			// Text for the type placeholder in the confirmation; a designation other than CR or DB
			// yields an empty string.
			string designator = NullDefault.StringDefault;

			if( adjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.CR)) )
				designator = "Credit";
			else if( adjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.DB)) )
				designator = "Debit";
			else
				designator = "";

			return designator;
		}
		
		/// <summary>
		/// Sends a client command that toggles the save button. It is disabled after a standalone
		/// adjustment closes and enabled again by Clear.
		/// </summary>
		private Core.Result DisableSaveButton(bool disable)
		{
			return Page.AddCommand(new CmdSetInternalButtonDisabled(m_SAVEButton, disable));
		}
		
		/// <summary>
		/// Converts the amount to proper currency display on the confirmation.
		/// </summary>
		private string ConvertAmountToString(IAdjustment adjustment)
		{
			// Builds the amount text for the confirmation and may rewrite the amount box, but
			// never changes adjustment.Amount itself. For CR, a positive amount of 25 puts -25 in
			// the box and returns "($25)". For DB, an amount of -10 puts 10 in the box and returns
			// "$10". With no designation, -5 returns "($5)" and the box is left alone.
			string displayAmount = NullDefault.StringDefault;
			
			if( adjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.CR)) )
			{
				if( adjustment.Amount > 0 )
				{
					SetControlValueContaining(m_AMOUNTEditBox, (-1)*Math.Abs(adjustment.Amount) );	
				}
				displayAmount = "($" + Math.Abs(adjustment.Amount) + ")";
			}
			else if( adjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.DB)) )
			{
				displayAmount = "$" + Math.Abs(adjustment.Amount);
				if( adjustment.Amount < 0 )
				{
					SetControlValueContaining(m_AMOUNTEditBox, Math.Abs(adjustment.Amount) );
				}
			} 
			else 
			{
				if(adjustment.Amount < 0)
				{
					displayAmount = "($" + Math.Abs(adjustment.Amount) + ")";
				}
				else
				{
					displayAmount = "$" + Math.Abs(adjustment.Amount);
				}
			}

			return displayAmount;
		}

		/// <summary>
		/// Server side event handler returning confirmation response.
		/// </summary>
		public Core.Result OnConfirmAdjustLineItem(params object[] p_objResponse)
		{
			// Only the exact text "Yes" applies the adjustment; "No" or any other reply returns
			// success and leaves the page as it is.
			Core.Result res = Core.Result.Success;

			if ( p_objResponse.Length > 0 )
			{
				if ( Welririx.Core.Converter.CastToString(p_objResponse[0]).Equals("Yes") ) 
				{
					res += AdjustLineItem();
				}
			}

			return res;
		}

		public Core.Result OnAdjustmentApprovalPopupClose(params object[] p_objParams)
		{
			Core.Result res = Welririx.Core.Result.Success;

			// This value is set only when the page was opened through InitView(long). In that case
			// the modal is closed; otherwise a message box reports that the approval submission
			// was added.
			object launchedFromInfoViewer = GetStateValue( m_SVAdjustLineItemCaller );
			if( launchedFromInfoViewer != null )
				res += CloseModalView( true );
			else
				res += DisplayMessage( "ApprovalSubmissionAdded", NullDefault.StringDefault );
			
			return res;
		}

		/// <summary>
		/// Server side event handler for the OnClick of the Clear button
		/// </summary>
		public Core.Result OnClickClear()
		{
			// In modal mode the line item key is kept and the page re-rendered, so the same line
			// item is reloaded and stays locked; if that key is 1 or less, nothing is cleared. In
			// standalone mode the whole adjustment and the bill box are cleared. The adjusted-by
			// name is blanked whenever the adjustment exists, and the save button is re-enabled on
			// every path.
			Core.Result res = Result.Success;
			IAdjustment	adjustment = CompList.GetByID( m_ADJUSTMENT ) as IAdjustment;
			if( adjustment != null )
			{
				long adjustLineItemKey = NullDefault.LongDefault;
				if( GetStateValue( m_SVAdjustLineItemCaller ) != null )
				{
					// if the applet is being popped using the launchadjustlineitempopup,
					// then preserve the lineitemkey
					if( adjustment.LineItem.LineItemKey > 1 )
					{
						adjustLineItemKey = adjustment.LineItem.LineItemKey;
						adjustment.Clear();
						adjustment.LineItem.LineItemKey = adjustLineItemKey;
						res += RenderAdjustLineItemPage();				
					}
				}
				else
				{
					adjustment.Clear();
					res += SetControlValueContaining(m_BILLNUMBEREditBox, "");				
				}
				res += SetControlValueContaining(m_ADJUSTEDBYNAMEEditBox, "");
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in OnClickClear().");

			// Undoes the disable that CloseOnSuccess applies after a standalone adjustment.
			res += DisableSaveButton( false );

			return res;
		}
	#endregion
	

	#region RptLineItemPage Implementation

		/// <summary>
		/// Renders the Adjust Line Item page by setting the account number and bill number
		/// to non-editable since they are data driven on the Line Item server side.
		/// </summary>
		private Core.Result RenderAdjustLineItemPage()
		{
			// Does nothing unless the adjustment already carries a line item key above 1. It then
			// loads that line item, copies its bill's account into the adjustment's account and
			// its default adjustment setup into the adjustment type, and locks the account, bill
			// and line item boxes while showing the bill number. A key that loads no data yields a
			// NOTFOUNDData error, and the boxes stay editable.
			Core.Result res = Core.Result.Success;
			IAdjustment adjustment = CompList.GetByID( m_ADJUSTMENT ) as IAdjustment;
			if ( adjustment != null )
			{
				if( adjustment.LineItem.LineItemKey > 1 )
				{
					res += adjustment.LineItem.LoadByKey();
					if( res.IsSuccess )
					{
						if( ! res.IsNoDataFound )
						{
							// set the account key in Adjustments
							res += adjustment.Account.CopyFrom(adjustment.LineItem.Bill.Account);
							if ( res.IsSuccess )
								res += adjustment.AdjustmentTypeSetup.CopyFrom(adjustment.LineItem.LineItemSetup.DefaultAdjustmentSetup);
						}
						else
						{
							// we didn't find the Line Item
							res += new Core.Result( this, ResultCodesApplet.NOTFOUNDData, ResultSeverity.Error, "Line Item data not found in RenderAdjustLineItemPage().");
						}
					}

					// set the page controls
					if ( res.IsSuccess )
					{	 
						EditBox ebAccountNumber = FindControl(m_ACCOUNTNUMBEREditBox) as EditBox;
						EditBox ebBillNumber	= FindControl(m_BILLNUMBEREditBox)	 as EditBox;
						EditBox ebLineItem		= FindControl(m_LINEITEMEditBox)	 as EditBox;

						string billNumber = NullDefault.StringDefault;
						// A blank bill number leaves billNumber at the default string.
						if ( adjustment.LineItem.Bill.BillNumber.Length > 0 )
							billNumber = adjustment.LineItem.Bill.BillNumber;		

						// When all three controls exist on the server side, they are changed
						// directly. If any of them is missing, all three are changed through
						// client attribute commands instead.
						if ( ebAccountNumber != null && ebBillNumber != null && ebLineItem != null )
						{
							ebAccountNumber.Enabled = false; 
							ebBillNumber.Enabled	= false; 
							ebBillNumber.Text	    = billNumber; 
							ebLineItem.Enabled		= false; 
						}
						else
						{
							res += SetControlAttribute( m_ACCOUNTNUMBEREditBox, "Enable", false );
							res += SetControlAttribute( m_BILLNUMBEREditBox, "Enable", false );
							res += SetControlAttribute( m_LINEITEMEditBox, "Enable", false );
						
							// show the default billnumber even if the controls are not enabled
							res += SetControlValueContaining( m_BILLNUMBEREditBox, billNumber );
						}
					}
				}
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in InitialLoad()." );

			return res;
		}

		private Core.Result FillTransactionDesignatorDropDownBox()
		{
			Core.Result	res = Core.Result.Success;

			// The drop-down is filled only when it is found; either way the method returns
			// success.
			DropDownBox dropDownBox = FindControl( m_TRANSACTIONDESIGNATORDropDown ) as DropDownBox;
			if( dropDownBox != null )
			{
				// Each item uses the designator's converted text as both its value and its text,
				// so SetTransactionDesignator can parse the selected value back.
				dropDownBox.Items.Add(new DropDownItem(Converter.CastToString(TransactionDesignator.PRINCIPAL),	Converter.CastToString(TransactionDesignator.PRINCIPAL),	NullDefault.StringDefault));
				dropDownBox.Items.Add(new DropDownItem(Converter.CastToString(TransactionDesignator.PENALTY),	Converter.CastToString(TransactionDesignator.PENALTY),		NullDefault.StringDefault));

				// set the Adjusted Amount to Principal
				dropDownBox.SelectedValue = dropDownBox.Items[0].Value;
				// PRINCIPAL is preselected, so the first maximum shown is the principal one.
				SetMaxAdjustmentAmount(dropDownBox.SelectedValue);
			}

			return res;
		}

		/// <summary>
		/// Loads the line item's charge and adjustment transactions for the designator and sums
		/// their TRANAMT column by transaction designator to show the largest allowed adjustment in
		/// ebMaxAdjAmount. The designator is upper-cased and compared with "PRINCIPAL"; every other
		/// value, including PENALTY, uses the combined penalty and late sum.
		/// </summary>
		private Core.Result SetMaxAdjustmentAmount ( string tranDesignator )
		{
			Core.Result		res				= Core.Result.Success;
			DataSetPager	pager			= null;

			IAdjustment Adjustment		= CompList.GetByID( m_ADJUSTMENT ) as IAdjustment;

			// The first table of the pager holds the rows summed below.
			res += Adjustment.LineItem.AccountTransactions.LoadChargeAndAdjustmentLineItemAccountTransactions( tranDesignator, out pager);

			if ( res.IsSuccess && tranDesignator != null)
			{
				if( tranDesignator.ToUpper() == "PRINCIPAL" )
				{
					// DataTable.Compute sums TRANAMT over the rows that match the filter
					// expression, which is built from the enum's integer value. For example,
					// principal rows of 40 and -15 give 25.
					decimal maxCreditAdj = Converter.ConvertToDecimal(pager.Tables[0].DataTable.Compute("SUM( TRANAMT )", "TRANSACTIONDESIGNATOR = " + (int)TransactionDesignator.PRINCIPAL ));

					// We are doing a non-acct and the amount is negative then set the 
					// amount to whole line item amount.
					if( Adjustment.LineItem.LineItemAmount < 0 && Adjustment.LineItem.AccountService.AccountServiceKey > 1 )
						maxCreditAdj = Adjustment.LineItem.PrincipalBalance;

					// The late sum is shown only when the principal sum is zero.
					decimal maxDebitAdj = Converter.ConvertToDecimal(pager.Tables[0].DataTable.Compute("SUM( TRANAMT )", "TRANSACTIONDESIGNATOR = " + (int)TransactionDesignator.LATE));

					// The absolute value lets a negative credit maximum, such as -25, still win
					// over the late sum; only an exact zero falls back.
					if( Math.Abs( maxCreditAdj ) > 0 )
						res = SetControlValue( "ebMaxAdjAmount", maxCreditAdj);
					else
					  res = SetControlValue( "ebMaxAdjAmount", maxDebitAdj);
				}
				else
				{
					// Penalty and late rows are summed together, so a penalty row of 8 and a late
					// row of 2 give 10.
					decimal maxPenaltyAdjustment = Converter.ConvertToDecimal(pager.Tables[0].DataTable.Compute("SUM( TRANAMT )", "TRANSACTIONDESIGNATOR = " + (int)TransactionDesignator.PENALTY + " OR TRANSACTIONDESIGNATOR = " + (int) TransactionDesignator.LATE));
					res = SetControlValue( "ebMaxAdjAmount", maxPenaltyAdjustment);
				}
			}
			return res;
		}

		/// <summary>
		/// Sets MaxAdjAmount field based on popup entry
		/// </summary>
		public Core.Result OnSelectDesignator()
		{
			// Copies the drop-down choice into the adjustment, then recomputes the maximum from
			// the designator's enum name.
			Core.Result		res				= Core.Result.Success;
			IAdjustment		adjustment		= CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			SetTransactionDesignator(adjustment);
			// The enum's ToString yields its name, which SetMaxAdjustmentAmount compares with
			// "PRINCIPAL".
			SetMaxAdjustmentAmount( adjustment.TransactionDesignator.ToString() );

			return res;
		}

		/// <summary>
		/// Opens the Account Number popup.
		/// </summary>
		private Core.Result OpenAccountNumberPopup(string p_sAccountNumber)
		{
			// Shared by the account popup button and by ValidateAccountNumber when a typed number
			// matches too many accounts; the selection returns through OnCloseAccountNumberPopup.
			Core.Result res = Core.Result.Success;

			res += CallChildApplet( m_ACCOUNTNUMBERPOPUPApplet,
									new EventDelegate( OnCloseAccountNumberPopup ),
									p_sAccountNumber );

			return res;
		}
	#endregion
	
	#region Private Methods
	
		/// <summary>
		/// Verifies that the Adjustment Type exist in the LineItmeSetup table.  If it exist the
		/// AdjustmentType follow is called to set the description according to the Designation on the AdjustmentType.
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		/// <param name="p_bValidAdjustmentType">Out value specifying if the adjustment type is valid.</param>
		private Core.Result SetValidAdjustmentType(IAdjustment p_objAdjustment, out bool p_bValidAdjustmentType)
		{
			// A blank code returns false without a message. Otherwise only active ADJUSTMENT
			// setups with that code are looked up. The first match is copied into the adjustment
			// type and its description gets " (Credit)" or " (Debit)" from its designation; no
			// match flags the adjustment type box as invalid.
			Core.Result res							= Core.Result.Success;
			bool bValidAdjustmentType				= NullDefault.BoolDefault;

			if( ! p_objAdjustment.AdjustmentTypeSetup.Code.Trim().Equals(NullDefault.StringDefault) )
			{
				// A new collection is created on each call, so nothing from an earlier lookup is
				// reused.
				ILineItemSetupCollection AdjustmentSetupCollection = NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser) as ILineItemSetupCollection;
				
				if ( AdjustmentSetupCollection != null )
					res += AdjustmentSetupCollection.GetLineItemSetup( p_objAdjustment.AdjustmentTypeSetup.Code, "ACTIVE", LineItemSetupTypeIndicator.ADJUSTMENT);
				else
					res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL LineItemSetupCollection object in SetValidAdjustmentType().");

				if( res.IsSuccess )
				{
					if( AdjustmentSetupCollection.Count > 0 )
					{
						bValidAdjustmentType = true;
						res += p_objAdjustment.AdjustmentTypeSetup.CopyFrom(AdjustmentSetupCollection[0]);

						if ( res.IsSuccess )
						{
							if( p_objAdjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.CR)) )
								p_objAdjustment.AdjustmentTypeSetup.Description += " (Credit)";
							else if( p_objAdjustment.AdjustmentTypeSetup.Designation.Equals(Converter.CastToString(LineItemSetupDesignation.DB)) )
								p_objAdjustment.AdjustmentTypeSetup.Description += " (Debit)";
						}
					}
					else if( res.IsSuccess )
						res += DisplayMessage("InvalidAdjustmentType", m_ADJUSTMENTTYPEEditBox);
				}
			}

			p_bValidAdjustmentType = bValidAdjustmentType;
			return res;
		}

		/// <summary>
		/// Validates that the Adjusted By exist in the Employee table.  If it exist, it will copy the contents 
		/// to the Adjustment by.
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		/// <param name="p_bValidAdjustment">out bool specifying if the adjust by is valid.</param>
		private Core.Result ValidateAdjustedBy(IAdjustment p_objAdjustment, out bool p_bValidAdjustment)
		{
			// An empty employee ID returns false without a message. A found employee fills the
			// name box; an unknown one flags the ID box and blanks the name; too many matches open
			// a system search popup instead of failing. Only the found case returns true.
			Core.Result		res					= Core.Result.Success;
			bool			bValidAdjustedBy		= NullDefault.BoolDefault;

			if( p_objAdjustment.AdjustedBy.EmployeeID.Length > 0 )
			{
				res += p_objAdjustment.AdjustedBy.LoadByID();
				if( res.IsSuccess )
				{
					if( ! res.IsNoDataFound )
					{
						bValidAdjustedBy = true;
						res += SetControlValueContaining(m_ADJUSTEDBYNAMEEditBox, p_objAdjustment.AdjustedBy.Name);
					}
					else
					{
						if( res.IsSuccess )
							res += DisplayMessage("InvalidEmployeeID", m_ADJUSTEDBYEditBox);
						if( res.IsSuccess )
							res += SetControlValueContaining(m_ADJUSTEDBYNAMEEditBox, NullDefault.StringDefault);
					}
				}
				else if (res.Code == BusinessComponent.TOOMANYRecords )
				{
					res = Core.Result.Success;
					res += SystemPopupSearch(m_ADJUSTMENTMoniker, "Adjustment.AdjustedBy.EmployeeID");
				}
			}
			p_bValidAdjustment = bValidAdjustedBy;

			return res;
		}
		
		/// <summary>
		/// Validates the AccountNumber entered by the user.  This will put the cursor on the field
		/// until the user enters a valid AccountNumber.  This will bring the AccountNumber popup if there's 
		/// too many records fetch.
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		/// <param name="p_bInvalidAccountNumber">out bool value specigyin if the account number is valid.</param>
		private Core.Result ValidateAccountNumber(IAdjustment p_objAdjustment, out bool p_bInvalidAccountNumber)
		{
			// The out flag means invalid, not valid: a blank number skips the load and reports
			// false, and so does a found account. Any load failure marks the number invalid.
			// TOOMANYRecords is swapped for success and opens the account popup, while other
			// failures are returned unchanged.
			Core.Result		res							= Core.Result.Success;
			bool			bInvalidAccountNumber		= NullDefault.BoolDefault;

			if( p_objAdjustment.Account.Number.Length > 0 )
			{
				res += p_objAdjustment.Account.LoadByID();
				if( res.IsSuccess )
				{
					if( res.IsNoDataFound )
					{
						bInvalidAccountNumber = true;
						res += DisplayMessage("InvalidAccountNumber", m_ACCOUNTNUMBEREditBox);
					}
				}
				else
				{
					bInvalidAccountNumber = true;
					// A load matching too many records is not treated as an error; the account popup
					// opens instead so the user can pick an account.
					if (res.Code == BusinessComponent.TOOMANYRecords )
					{
						res = Core.Result.Success;
						res += OpenAccountNumberPopup(p_objAdjustment.Account.Number);
					}
				}
			}

			p_bInvalidAccountNumber = bInvalidAccountNumber;

			return res;
		}

		/// <summary>
		/// OpenBillNumberLineItemPopup
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		private Welririx.Core.Result OpenBillNumberLineItemPopup(IAdjustment p_objAdjustment)
		{
			// The account is checked first; if it is invalid, no popup opens and the validation
			// result is returned. Otherwise the value in the bill box is copied into the
			// adjustment, and the popup gets the account number, bill number and line item code.
			Core.Result		res						= Core.Result.Success;
			bool			invalidAccountNumber	= false;

			// When an account number matches too many records, the account popup has already
			// opened at this point and the flag is invalid, so the bill popup does not open on top
			// of it.
			res += ValidateAccountNumber( p_objAdjustment, out invalidAccountNumber ); 
			if ( ! invalidAccountNumber )
			{
				object val = GetControlValueContaining(m_BILLNUMBEREditBox);
				if ( val != null )
				{	
					p_objAdjustment.LineItem.Bill.BillNumber = Converter.CastToString(val);

					res += CallChildApplet( m_BILLNUMBERLINEITEMApplet, 
											new EventDelegate( OnBillNumberLineItemPopupClose ), 
											p_objAdjustment.Account.Number, 
											p_objAdjustment.LineItem.Bill.BillNumber,
											p_objAdjustment.LineItem.LineItemSetup.Code );
				}
				else
					res += new Core.Result( this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Control " + m_BILLNUMBEREditBox + " NOT FOUND in OpenBillNumberLineItemPopup()." );
			}

			return res;
		}
	
		/// <summary>
		/// Checks the BillNumber if it's valid or not.  If valid it will use the 
		/// returned out bool to continue to check the LineItemSetup.
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		/// <param name="p_bValidBillNumber">bool value specifying if the billnumber is valid.</param>
		private Core.Result ValidateBillNumber(IAdjustment p_objAdjustment, out bool p_bValidBillNumber)
		{
			// A blank bill number returns false with no message and no load. A found bill passes
			// only if no account number was entered, or if the bill's account key equals the
			// adjustment's account key; a bill on account key 501 with the adjustment on 502 is
			// rejected. A failed load adds a FAILEDLoad error.
			Core.Result		res					= Core.Result.Success;
			bool			isValidBillnumber	= NullDefault.BoolDefault;

			if( p_objAdjustment.LineItem.Bill.BillNumber.Length > 0 )
			{
				res += LoadBillNumber(p_objAdjustment, out isValidBillnumber);
				if( res.IsSuccess )
				{
					if( ! isValidBillnumber )
					{
						res += DisplayMessage("InvalidBillNumber", m_BILLNUMBEREditBox);
					}
					else if ( p_objAdjustment.Account.Number.Trim().Length > 0 )
					{	
						// The bill's account comes from the bill just copied in LoadBillNumber and
						// is compared with the account key already on the adjustment.
						if ( p_objAdjustment.LineItem.Bill.Account.AccountKey == p_objAdjustment.Account.AccountKey )
							isValidBillnumber = true;
						else
						{
							res += DisplayMessage("InvalidBillNumber", m_BILLNUMBEREditBox);
							isValidBillnumber = false;
						}
					}
				}
				else
				{
					res += new Core.Result( this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Failed to load Bill object in ValidateBillNumber()." );
				}
			}
			p_bValidBillNumber = isValidBillnumber;
			return res;
		}

		/// <summary>
		/// Checks to see how many bill number was returned by archive.  Only continues it there's only one.
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		/// <param name="p_bIsValidBillNumber">out indicator specifying if the bill is valid.</param>
		private Core.Result LoadBillNumber(IAdjustment p_objAdjustment, out bool p_bIsValidBillNumber)
		{
			// Loads bills by number and copies the first one into the line item's bill. This gives
			// ValidateLineItem the bill key and bill account it filters on. The flag stays false
			// when nothing is found or the load fails.
			Core.Result res = Core.Result.Success;
			p_bIsValidBillNumber = false;

			IBillCollection BillCollection = NewComponent("Welririx.Billing.BillCollection", CurrentUser) as IBillCollection;
			if ( BillCollection != null )
			{
				//get bills for this bill number
				res += BillCollection.LoadBills(p_objAdjustment.LineItem.Bill.BillNumber);
				if ( res.IsSuccess && ! res.IsNoDataFound )
				{
					res += p_objAdjustment.LineItem.Bill.CopyFrom(BillCollection[0]);
					p_bIsValidBillNumber = true;
				}
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Component Bill Collection in LoadBillNumber()");

			return res;
		}
	
		/// <summary>
		/// Validates the LineItem.
		/// </summary>
		/// <param name="p_objAdjustment">Adjustment object</param>
		/// <param name="p_bValidLineItem">out bool determining if the line item is valid.</param>
		private Core.Result ValidateLineItem(IAdjustment p_objAdjustment, out bool p_bValidLineItem)
		{
			// A line item key above 1, set by the popup or a preset, is accepted at once without a
			// lookup; this is why the change handlers reset the key first. Otherwise a blank code
			// returns false silently, and a missing account key or bill key flags that box. The
			// line item is then searched by bill account, allowed type, code and bill key, and the
			// first match is copied in.
			Core.Result res						= Core.Result.Success;
			bool bValidLineItem					= NullDefault.BoolDefault;

			if( p_objAdjustment.LineItem.LineItemKey > 1 )
			{
				p_bValidLineItem = true;
				return res;
			}

			if( ! p_objAdjustment.LineItem.LineItemSetup.Code.Trim().Equals(NullDefault.StringDefault) )
			{
				if( p_objAdjustment.Account.AccountKey > 1 )
				{
					if( p_objAdjustment.LineItem.Bill.BillKey > 1 )
					{
						ILineItemCollection lineItemCol = ServerApplication.NewComponent( "Welririx.Billing.LineItemCollection", CurrentUser) as ILineItemCollection;
						
						if( lineItemCol != null )
						{
							// Only FEE, FINE, INVOICE and WRITEOFF line items can match, the same
							// four types ValidateAmountAndConfirm checks before confirming.
							ArrayList	AdjustmentTypeList	= new ArrayList();
							AdjustmentTypeList.Add(LineItemSetupTypeIndicator.FEE);
							AdjustmentTypeList.Add(LineItemSetupTypeIndicator.FINE);
							AdjustmentTypeList.Add(LineItemSetupTypeIndicator.INVOICE);
							AdjustmentTypeList.Add(LineItemSetupTypeIndicator.WRITEOFF);

							DBOperativeCollection operCol= new DBOperativeCollection();

							// Filters on the account key of the bill that LoadBillNumber copied,
							// not on the adjustment's own account.
							operCol.Add(new IDOperativeByCommonID("Billing", "LineItem.Bill.Account.AccountKey", ComparisonOperator.EQUALSTO, p_objAdjustment.LineItem.Bill.Account.AccountKey));
							operCol.Add(new IDOperativeByCommonID("Billing", "LineItem.LineItemSetup.TypeIndicator", ComparisonOperator.IN, AdjustmentTypeList));							
							operCol.Add(new IDOperativeByCommonID("Billing", "LineItem.LineItemSetup.Code", ComparisonOperator.EQUALSTO, p_objAdjustment.LineItem.LineItemSetup.Code));
							operCol.Add(new IDOperativeByCommonID("Billing", "LineItem.Bill.BillKey", ComparisonOperator.EQUALSTO, p_objAdjustment.LineItem.Bill.BillKey));


							res += lineItemCol.Load(operCol);
							if( res.IsSuccess )
							{
								if( lineItemCol.Count == 0)
								{
									res += DisplayMessage("InvalidLineItem", m_LINEITEMEditBox);
								}
								else
								{
									res += p_objAdjustment.LineItem.CopyFrom(lineItemCol[0]);
									if( res.IsSuccess )
									{
										bValidLineItem = true;
									}
								}
							}	
						}
						else
							res += new Core.Result( this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL LineItemCollection Component in ValidateLineItem(). ");
					}
					else
						res += DisplayMessage("InvalidBillNumber", m_BILLNUMBEREditBox );
				}
				else
					res += DisplayMessage("InvalidAccountNumber", m_ACCOUNTNUMBEREditBox);
			}
			p_bValidLineItem = bValidLineItem;
			return res;
		}

		/// <summary>
		/// Used when advanced approval is required. The approval amount is the absolute adjustment
		/// amount, so -300 submits 300. A successful submit marks the adjustment valid, but it
		/// counts as approved only if the status read after the submit is APPROVED; otherwise
		/// AdjustLineItem opens the approval popup.
		/// </summary>
		private Core.Result VerifyAdvancedApproval( IAdjustment p_objAdjustment, out bool p_bIsValidLineItemAdjustment, out bool p_bValidApproval )
		{
			Core.Result res							= Core.Result.Success;
			p_bIsValidLineItemAdjustment			= false;
			p_bValidApproval						= false;
			
			p_objAdjustment.ApprovalAmount = Math.Abs(p_objAdjustment.Amount);

			res += p_objAdjustment.GetAdvanceApprovalInstance().Submit(true);
			
			if ( res.IsSuccess )
			{
				p_bIsValidLineItemAdjustment	= true;
			
				if ( p_objAdjustment.Status.Equals( ApprovalStatus.APPROVED ) ) 						
					p_bValidApproval = true;
			}

			return res;
		}

		/// <summary>
		/// Checks the signed amount against the maximum set on the approval links for the
		/// adjustment type. Within the maximum, the adjuster becomes the status employee and the
		/// type decides approval, setting APPROVED or REJECTED; either way the adjustment counts as
		/// valid. Over the maximum, an invalid debit message box is shown and the adjustment is
		/// invalid.
		/// </summary>
		private Core.Result ValidateAmountForDebitAdjustment( IAdjustment p_objAdjustment, out bool p_bIsValidLineItemAdjustment, out bool p_bValidApproval )
		{
			Core.Result res							= Core.Result.Success;
			bool bIsValidLineItemAdjustment			= NullDefault.BoolDefault;
			bool bValidApproval						= NullDefault.BoolDefault;
			bool bIsValidAmount						= NullDefault.BoolDefault;

			// check if the amount is valid
			IApprovalLinkCollection ApprovalLinkCollection = NewComponent(m_APPROVALLINKSMoniker, CurrentUser) as IApprovalLinkCollection;

			if( ApprovalLinkCollection != null )
			{
				ApprovalLinkCollection.LineItemSetup = p_objAdjustment.AdjustmentTypeSetup.LineItemSetupKey;
				res += ApprovalLinkCollection.CheckMaxAmount( p_objAdjustment.Amount, out bIsValidAmount );
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL ApprovalLinkCollection object in DebitTypeLineItemAdjustment");

			if( res.IsSuccess )
			{
				if( bIsValidAmount )
				{
					p_objAdjustment.StatusBy.EmployeeID		= p_objAdjustment.AdjustedBy.EmployeeID;

					// A status that is already REJECTED skips the approval check, leaving
					// bValidApproval as initialised and the status REJECTED.
					if( ! p_objAdjustment.Status.Equals( ApprovalStatus.REJECTED ) )
						res += p_objAdjustment.AdjustmentTypeSetup.CheckForApproval(p_objAdjustment.Amount, out bValidApproval);

					if( bValidApproval )
					{
						bIsValidLineItemAdjustment				= true;
						p_objAdjustment.Status	= ApprovalStatus.APPROVED;
					}
					else
					{
						bIsValidLineItemAdjustment		= true;
						p_objAdjustment.Status = ApprovalStatus.REJECTED;
					}	
				}
				else
				{
					res += DisplayMessage("InvalidDebitAmount", NullDefault.StringDefault );
				}
			}

			p_bIsValidLineItemAdjustment = bIsValidLineItemAdjustment;
			p_bValidApproval = bValidApproval;
			return res;
		}		

		/// <summary>
		/// Adjusts the Line Item
		/// </summary>
		private Core.Result AdjustLineItem()
		{
			// Reads the designator again, then decides approval through the advanced path or the
			// approval links. A valid but unapproved adjustment goes to the approval popup with
			// the adjustment as its argument. A valid, approved one is applied, and
			// EvaluateAdjustmentResult turns the outcome into a message. An invalid one stops
			// here; its message has already been shown.
			Core.Result		res							= Core.Result.Success;
			IAdjustment		Adjustment					= CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
			if ( Adjustment != null )
			{
				SetTransactionDesignator(Adjustment);
				bool			bIsValidLineItemAdjustment	= NullDefault.BoolDefault;
				bool			bValidApproval				= NullDefault.BoolDefault;

				//If Adv approval is required we don't want to do multiple approval check by querying ApprovalLink.
				//Instead call Submit on IBillingApproval Interface.
				if( Adjustment.IsAdvancedApprovalRequired )
				{
					res += VerifyAdvancedApproval(Adjustment, out bIsValidLineItemAdjustment, out bValidApproval);
				}
				else
				{
					res += ValidateAmountForDebitAdjustment( Adjustment, out bIsValidLineItemAdjustment, out bValidApproval );
				}

				if( res.IsSuccess )
				{
					
					ILineItem LineItem;
					// The != false test means the same as bIsValidLineItemAdjustment being true.
					if( ! bValidApproval && bIsValidLineItemAdjustment != false )
						res += CallChildApplet(  m_ADJUSTMENTAPPROVALApplet, 
												new EventDelegate( OnAdjustmentApprovalPopupClose ),
												Adjustment			);
					else if( bIsValidLineItemAdjustment )
					{
						LineItem = NewComponent(m_LINEITEMMoniker, CurrentUser) as ILineItem;
						if( LineItem != null )
						{
							// Without advanced approval the line item component applies the
							// adjustment directly; with it, the Add of the approval instance does
							// the work.
							if ( !Adjustment.IsAdvancedApprovalRequired )
							{
								res += LineItem.AdjustLineItem( Adjustment );
							}
							else
							{//if required call the adjust by calling add method of IBillingApprovalSpeciailzed interface.
								res += Adjustment.GetAdvanceApprovalInstance().Add();
							}

							// The returned result replaces res, so a mapped error becomes the
							// result of showing its message.
							res = EvaluateAdjustmentResult(res, Adjustment);
						}
					}
				}
			}
			else
				res += new Core.Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "NULL Adjustment object in AdjustLineItem()");

			return res;
		}

		/// <summary>
		/// Success adds a success message box whose OK runs CloseOnSuccess. Known failure codes get
		/// their own localized message with the transaction designator as a format argument, passed
		/// twice in the credit over balance and not found cases.
		/// </summary>
		private Core.Result EvaluateAdjustmentResult(Core.Result res, IAdjustment objAdjustment)
		{
			// The LineItem error codes are replaced by their own message results. Any other
			// failure result is returned unchanged.
			if( res.IsSuccess)
			{
				res += DisplayMessage("SuccessfullyAdjusted", NullDefault.StringDefault);

			}

			else if ( res.Code.Equals(LineItem.NOTRANSACTIONOfDesignator) )
			{
				res = DisplayMessage ( "InvalidTransactionDesignator", NullDefault.StringDefault, new string[] { Converter.CastToString(objAdjustment.TransactionDesignator) } );
			}

			else if ( res.Code.Equals(LineItem.CREDITOverBalance) )
			{
				res = DisplayMessage ( "InvalidCreditAmount", NullDefault.StringDefault, Converter.CastToString(objAdjustment.TransactionDesignator) , Converter.CastToString(objAdjustment.TransactionDesignator) );
			}

			else if ( res.Code.Equals(LineItem.NOTFOUNDLineItem) )
			{
				res = DisplayMessage ( "AdjustmentCannotBeMade", NullDefault.StringDefault, Converter.CastToString(objAdjustment.TransactionDesignator) , Converter.CastToString(objAdjustment.TransactionDesignator) );
			}

			else if ( res.Code.Equals(LineItem.ZEROAmount) )
			{
				res = DisplayMessage ( "NothingToAdjust", NullDefault.StringDefault );
			}

			return res;
		}
		/// <summary>
		/// Method to set TransactionDesignator from the drop down selection.
		/// </summary>
		/// <param name="objAdjustment">IAdjustment object</param>
		private void SetTransactionDesignator(IAdjustment objAdjustment)
		{
			// Enum.Parse accepts an enum name or its number and throws on any other text;
			// converting the result back to text gives the name compared below. Only PRINCIPAL and
			// PENALTY are written to the adjustment; any other parsed name leaves its designator
			// unchanged.
			string designator = Converter.CastToString ( Enum.Parse( 
														typeof(TransactionDesignator), 
														Welririx.Core.Converter.CastToString ( GetControlValueContaining(GetDecoratedName(m_TRANSACTIONDESIGNATORDropDown))) ) );
			if( designator.Trim().ToUpper().Equals("PRINCIPAL") )
				objAdjustment.TransactionDesignator = TransactionDesignator.PRINCIPAL;
			else if ( designator.Trim().ToUpper().Equals("PENALTY") )
				objAdjustment.TransactionDesignator = TransactionDesignator.PENALTY;
			
		}

		/// <summary>
		/// Displays message on local string resource file.
		/// </summary>
		private Core.Result DisplayMessage(string p_strMsgID, string p_strControlID, params string[] arguments)
		{
			// strMessage starts as the message ID and is passed by ref to the loader together with
			// the format arguments. When the control ID equals the default string, an OK box opens
			// whose close runs CloseOnSuccess, so error messages shown this way also end by
			// closing the modal or disabling save. Any other ID attaches the text as a validation
			// message on that control.
			Core.Result		res				= Core.Result.Success;
			string			strMessage		= p_strMsgID;

			res += ServerApplication.Strings.LoadLocalString(ref strMessage, this, p_strMsgID, arguments);

			if( res.IsSuccess )
			{
				if( p_strControlID.Equals(NullDefault.StringDefault) )
					res += OpenMessageBox(
							strMessage,
							CmdShowMessageBox.MessageBoxType.OK,
							new EventDelegate(CloseOnSuccess),  // the close applet event handler
							CmdShowMessageBox.MessageBoxButton.CloseApplet
						);
				else
					res += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_strControlID), strMessage));
				
				// A failure either to load the text or to show it adds a FAILEDOperation error.
				if ( ! res.IsSuccess )
					res += new Core.Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Display Message failed in DisplayMessage()." );
			}
			else
				res += new Core.Result( this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to read resource file in DisplayMessage()." );

			return res;
		}
		
		/// <summary>
		/// Close handler for the OK boxes opened by DisplayMessage. In modal mode it closes the
		/// view; in standalone mode it marks the page clean and disables save, which stays disabled
		/// until Clear enables it again.
		/// </summary>
		public Core.Result CloseOnSuccess(params object[] args)
		{
			if( GetStateValue( m_SVAdjustLineItemCaller ) != null )
				return CloseModalView();
			else
			{
				IsClean = true;
				DisableSaveButton( true );
				return Result.Success;
			}
		}

		/// <summary>
		/// Displays the adjustment confirmation popup method.
		/// </summary>
		private Core.Result DisplayMessage(string p_strMessageID, string p_strAdjustmentType, string p_strAdjustmentAmount)
		{
			// Confirmation form: string.Format fills {0} with the credit or debit word and {1}
			// with the amount text, for example "Credit" and "($25)". The Yes/No answer goes to
			// OnConfirmAdjustLineItem. A failed string load returns that failure without opening a
			// box.
			Core.Result		res				= Core.Result.Success;
			string			strMessage		= NullDefault.StringDefault;

			res += ServerApplication.Strings.LoadLocalString(ref strMessage, this, p_strMessageID );

			if( res.IsSuccess )
			{
				strMessage = string.Format(strMessage.Trim(), p_strAdjustmentType, p_strAdjustmentAmount);

				res += OpenMessageBox(
						strMessage,
						CmdShowMessageBox.MessageBoxType.OKCANCEL, // use Yes/No buttons
						new EventDelegate(OnConfirmAdjustLineItem),  // the close applet event handler
						CmdShowMessageBox.MessageBoxButton.Yes,
						CmdShowMessageBox.MessageBoxButton.No
					);
			}

			return res;
		}
	#endregion
	}
}
