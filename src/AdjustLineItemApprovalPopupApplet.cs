/*
 * Drives a modal popup that submits a line-item adjustment for approval. InitView stores the
 * caller's adjustment in CompList and opens the popup. InitialLoad then writes a sentence to
 * lblDescription giving the amount, credit or debit, type and required approval level.
 * OnAdjustmentApprovalSubmitClick copies that adjustment into the approval component made by
 * SetDefaultValues, builds a new pending approval item from it, adds the item to a fresh
 * collection, calls AddLineItemAdjustmentApproval and closes the popup. Both components are shared
 * through CompList under string keys, so InitView has to store the adjustment before the load and
 * submit steps can find it.
 */
namespace Welririx.Billing
{
	using System;
	using System.Text;
	using Welririx;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;
	using Welririx.Core.Context;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Internal.UI.Web;
	using Welririx.Internal.UI.Web.Controls;

    /// <summary>
	/// Summary Description for the class <b>AdjustLineItemApprovalPopupApplet</b>. 
	/// </summary>
	public class AdjustLineItemApprovalPopupApplet : ChildVisualApplet
	{
        //-----	
		#region Local Constants
		
        private const string m_ADJUSTMENTMoniker				= "Welririx.Billing.Adjustment";
        /// <summary>
        /// CompList key for the approval component that SetDefaultValues creates and the submit
        /// handler reads back.
        /// </summary>
        private const string m_ADJUSTMENTAPPROVAL				= "AdjustmentApproval";
		/// <summary>
		/// Moniker passed to NewComponent, both for the default approval component and for each new
		/// pending item.
		/// </summary>
		private const string m_ADJUSTMENTAPPROVALMoniker		= "Welririx.Billing.AdjustmentApproval";
		private const string m_ADJUSTMENTAPPROVALSMoniker		= "Welririx.Billing.AdjustmentApprovalCollection";
        /// <summary>
        /// Moniker for the approval-link collection used to look up which approval level covers a
        /// given amount.
        /// </summary>
        private const string m_APPROVALLINKSMoniker				= "Welririx.Billing.ApprovalLinkCollection";
        //--
		private const string m_ADJUSTMENT						= "Adjustment";
		/// <summary>
		/// Page name only; PageUrl prefixes it with PagePath.
		/// </summary>
		private const string m_PAGEUrl							= "AdjustLineItemApprovalPopup.aspx";
		private const string m_TITLE							= "Adjustment Approval Submission";
		/// <summary>
		/// Width and height, together with m_TITLE, are passed to OpenModalWindow in InitView.
		/// </summary>
		private const int m_WIDTH								= 600;
		private const int m_HEIGHT								= 360;

		#endregion

		//-----	
		#region Code Generation Errors

		/// <summary>
		///	Contains all code generation errors for AdjustLineItemApprovalPopupApplet.
		/// </summary>
		public struct ResultCodesApplet
		{
			/// <summary>
			/// Null Component
			/// </summary>
			public const long NULLComponent		= 0L;
			/// <summary>
			/// Not Found Control
			/// </summary>
			public const long NOTFOUNDControl	= 1L;
			/// <summary>
			/// Operation failed
			/// </summary>
			public const long FAILEDOperation	= 2L;
		}

		#endregion

		//-----	
        #region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public AdjustLineItemApprovalPopupApplet()
		{
		}

        #endregion

		//-----

		#region Property

		/// <summary>
		/// Gets the html/aspx for this visual applet.
		/// </summary>
		protected override string PageUrl
		{
			// Joins the applet's PagePath and the page name with a slash, so a PagePath of
			// "Billing" yields "Billing/AdjustLineItemApprovalPopup.aspx".
			get { return this.PagePath +"/"+ m_PAGEUrl; }
		}

		#endregion

		//-----

        #region Protected Methods
		/// <summary>
		/// Sets defualt for each component within the container.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result += base.SetDefaultValues();
			// The approval component is created for the current user. If NewComponent returns
			// null, nothing is registered and the result stays unchanged. The gap only shows up
			// later, when the submit handler reports a null component.
			IAdjustmentApproval objAdjustmentApproval = (IAdjustmentApproval)this.NewComponent(m_ADJUSTMENTAPPROVALMoniker, this.CurrentUser);
			if (objAdjustmentApproval != null)
			{
				this.CompList.Add(objAdjustmentApproval, m_ADJUSTMENTAPPROVAL);
			}
			return result;
		}

		//-----

		/// <summary>
		/// Clean up code
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}

        #endregion

		//-----

		#region Public Methods

        /// <summary>
        /// Keeps the adjustment to be submitted and opens the approval popup window
        /// </summary>
        /// <param name="p_objAdjustment"></param>
        /// <returns></returns>
        public Result InitView(IAdjustment p_objAdjustment)
        {
            Result result = Welririx.Core.Result.Success;

            // A null adjustment adds an error. The error stops the window from opening, because
            // the modal is opened only while the result is still successful.
            if (p_objAdjustment != null)
            {
                this.CompList.Add(p_objAdjustment, m_ADJUSTMENT);
            }
            else
            {
                 result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Adjustment component is null in InitView ");
            }

            if (result.IsSuccess)
            {
                result += this.OpenModalWindow(this.PageUrl, m_WIDTH, m_HEIGHT, m_TITLE);
            }

            return result;
        }

        //-----

		#endregion

		//-----

		#region Event Handlers

        /// <summary>
        /// Performs initial loading after SetDefaultValues() method has been completed.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            // The label text is built only when the base load succeeded, because it reads the
            // adjustment stored by InitView.
            result += base.InitialLoad();

            if (result.IsSuccess)
            {
                result += SetDescriptionLabelText();
            }

            return result;
        }

	    //-----

		/// <summary>
		/// AdjustmentLineItem Submit Button Click
		/// </summary>
		public Result OnAdjustmentApprovalSubmitClick()
		{
			Result result = Result.Success;
			// If the collection cannot be created, none of the branches below run and the method
			// returns the unchanged Success result without closing the popup.
			IAdjustmentApprovalCollection objAdjustmentApprovals = (IAdjustmentApprovalCollection) this.NewComponent(m_ADJUSTMENTAPPROVALSMoniker, this.CurrentUser);
			if (objAdjustmentApprovals != null)
			{
				// Uses "as", so a missing entry or one of another type yields null and takes the
				// error branch. The direct cast on the approval entry below would throw on a wrong
				// type instead.
				IAdjustment objAdjustment = this.CompList.GetByID(m_ADJUSTMENT) as IAdjustment;
				if (objAdjustment != null)
				{
					IAdjustmentApproval objAdjustmentApproval = (IAdjustmentApproval)this.CompList.GetByID(m_ADJUSTMENTAPPROVAL);
					if (objAdjustmentApproval != null)
					{
						// The adjustment, whose Amount may already carry a sign from
						// SetDescriptionLabelText, is copied first. Its comments are copied only
						// if that copy succeeded.
						result += objAdjustmentApproval.Adjustment.CopyFrom(objAdjustment);
						if (result.IsSuccess)
						{
							result += objAdjustmentApproval.Adjustment.Comments.CopyFrom(objAdjustment.Comments);
						}
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AdjustmentApproval component is null in OnAdjustmentApprovalSubmitClick");
					}
					if (result.IsSuccess)
					{
						// Skipped once a null approval component has added an error, which matters
						// because the helper dereferences that component.
						result += AddToAdjustmentApprovalCollection(ref objAdjustmentApprovals, ref objAdjustmentApproval, objAdjustment);
					}
					if (result.IsSuccess)
					{
						// Runs only after the new pending item has been added to the collection.
						result += objAdjustmentApprovals.AddLineItemAdjustmentApproval();
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AdjustmentCollection component is null in OnAdjustmentApprovalSubmitClick");
				}
				if (result.IsSuccess)
				{
					// The popup closes only when every step succeeded; otherwise it stays open and
					// the accumulated errors are returned.
					result += this.CloseModalView(true);
				}
			}

			return result;
		}

		//-----

        /// <summary>
        /// AddToAdjustmentApprovalCollection
        /// </summary>
        /// <returns></returns>
        private Result AddToAdjustmentApprovalCollection(ref IAdjustmentApprovalCollection p_objAdjustmentApprovals, 
												ref IAdjustmentApproval p_objAdjustmentApproval, IAdjustment objAdjustment)
        { 
            Result result = Result.Success;
            IAdjustmentApproval objItem = 
				(IAdjustmentApproval)this.NewComponent(m_ADJUSTMENTAPPROVALMoniker, this.CurrentUser);

            // A separate item is built instead of adding the page's approval component itself, as
            // the comment below explains. Each copy step is gated on the previous one succeeding.
            if (objItem != null)
			{
				// Copy adjustment and comments from p_objAdjustmentApproval to artificial one
				// This is needed because the comments user control is associated to artificial one (objItem)
				result += objItem.Adjustment.CopyFrom(p_objAdjustmentApproval.Adjustment);
				if (result.IsSuccess)
				{
					result += objItem.Adjustment.Comments.CopyFrom(p_objAdjustmentApproval.Adjustment.Comments);
				}
				if(result.IsSuccess)
				{
					// The item is stamped as pending, submitted by the current user's employee at
					// local time now, and given the submission comments typed into the page's
					// approval component.
					objItem.Status = ApprovalStatus.Pending;
					objItem.SubmittedBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
					objItem.SubmissionDateTime	= System.DateTime.Now;
					objItem.SubmissionComments.Text	= p_objAdjustmentApproval.SubmissionComments.Text;
					// The approval level is set only for adjustments needing advanced approval,
					// taken from the advanced-approval instance's SubmittingLevel.
					if (objAdjustment.IsAdvancedApprovalRequired)
					{
						objItem.ApprovalLevel = objAdjustment.GetAdvanceApprovalInstance().SubmittingLevel;
					}
					result += p_objAdjustmentApprovals.Add(objItem);
					// A failed Add keeps the collection's own error and appends a FAILEDOperation
					// entry after it.
					if(!result.IsSuccess)
					{
						result += new Result(this, ResultCodesApplet.FAILEDOperation, 
							ResultSeverity.Error, "Unable to add AdjustmentApproval class to the collection in AddToAdjustmentApprovalCollection().");
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, 
						"Unable to copy Adjustment class in AddToAdjustmentApprovalCollection().");
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, 
					"AdjustmentApproval component is null in AddToAdjustmentApprovalCollection().");				
			}
			return result;
		}
        
        //-----

		/// <summary>
		/// To get the advanced approval label
		/// </summary>
		/// <param name="adjustment">IAdjustment</param> 
		/// <returns>Result</returns>
		private Result GetAdvancedApprovalText(IAdjustment adjustment)
		{
			Result result = Result.Success;

			string lineItemDescription = NullDefault.StringDefault;
			
			// Only approval level keys above 1 produce text; otherwise the label receives the
			// default string. Example: code "ADJ" with description "Fee waiver" gives "ADJ Fee
			// waiver", and an empty description gives just "ADJ".
			if (adjustment.ApprovalLevel.ApprovalLevelKey > 1)
			{
				StringBuilder lineItemSB = new StringBuilder();
				lineItemSB.Append(adjustment.AdjustmentTypeSetup.Code);
				if (adjustment.AdjustmentTypeSetup.Description.Length > 0)
				{
					lineItemSB.Append(" ");
					lineItemSB.Append(adjustment.AdjustmentTypeSetup.Description);
				}
				// The amount is formatted as currency for the current culture and passed with the
				// type text to the localized "AdvancedApprovalRequired" string.
				lineItemDescription = this.LoadLocalString("AdvancedApprovalRequired", 
					adjustment.Amount.ToString("C"),
					lineItemSB.ToString());
			}
			Label lblDescription = (Label)this.FindControl("lblDescription");
			if (lblDescription != null)
			{
				lblDescription.Text = lineItemDescription;
			}
			
			return result;
		}

		//-----

		/// <summary>
		/// To set the arguments for the label
		/// </summary>
		private Result SetDescriptionLabelText()
		{
			Result result = Result.Success;
			IAdjustment objAdjustment = this.CompList.GetByID(m_ADJUSTMENT) as IAdjustment;

			if (objAdjustment != null)
			{
				// Advanced-approval adjustments return here, so they skip the sign handling below
				// and keep their Amount as stored.
				if (objAdjustment.IsAdvancedApprovalRequired)
				{
					return GetAdvancedApprovalText(objAdjustment);
				}
				decimal actualAdjustmentAmount = objAdjustment.Amount;
				// handle the credit debit ..etc
				result += objAdjustment.AdjustmentTypeSetup.SetAmountSign(ref actualAdjustmentAmount);
				if (result.IsSuccess)
				{
					objAdjustment.Amount = actualAdjustmentAmount;
				}
				if (result.IsSuccess)
				{
					StringBuilder sbLineItemDescription = new StringBuilder();
					sbLineItemDescription.Append("This");
					sbLineItemDescription.Append(" " + objAdjustment.Amount.ToString("C"));
					string strCreditDebit = " ";
					// The "CR" or "DR" designation takes precedence. Only without either one does
					// the sign decide, with a negative amount giving credit and a positive one
					// debit. A zero amount adds only a space, e.g. "This $0.00  account adjustment
					// of type ...".
					if (objAdjustment.AdjustmentTypeSetup.Designation.Equals("CR"))
					{
						strCreditDebit += "credit";
					}
					else if (objAdjustment.AdjustmentTypeSetup.Designation.Equals("DR"))
					{
						strCreditDebit += "debit";
					}
					else if (objAdjustment.Amount < 0)
					{
						strCreditDebit += "credit";
					}
					else if (objAdjustment.Amount > 0)
					{
						strCreditDebit += "debit";
					}
					sbLineItemDescription.Append(strCreditDebit);
					sbLineItemDescription.Append(" account adjustment of type");
					sbLineItemDescription.Append(" " + objAdjustment.AdjustmentTypeSetup.Code);
					sbLineItemDescription.Append(" - " + objAdjustment.AdjustmentTypeSetup.Description);
					sbLineItemDescription.Append(" needs");
					
					string sPermittedApprovalLevelName = NullDefault.StringDefault;
					// A level key above 1 means a level already chosen on the adjustment, whose
					// name is used as is. Otherwise the name is looked up from the approval links
					// by amount.
					if (objAdjustment.ApprovalLevel.ApprovalLevelKey > 1)	// user selected an higher level to override approval
					{
						sPermittedApprovalLevelName = objAdjustment.ApprovalLevel.ApprovalLevelName;
					}
					else
					{
						result += GetPermittedApprovalLevelName(objAdjustment.Amount, 
							objAdjustment.AdjustmentTypeSetup.LineItemSetupKey, 
							out sPermittedApprovalLevelName);
					}
					if (result.IsSuccess)
					{
						// The finished text reads like "This $250.00 debit account adjustment of
						// type ADJ - Fee waiver needs Manager approval."
						sbLineItemDescription.Append(" " + sPermittedApprovalLevelName);
						sbLineItemDescription.Append(" approval.");
					    Label lineItemLabel = (Label)this.FindControl("lblDescription");
					    lineItemLabel.Text = sbLineItemDescription.ToString();
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"Adjustment component is null in StateValue in SetDescriptionLabelText");				
			}
			return result;
		}

		//-----

		/// <summary>
		///  Gets the permitted approval level to approve this adjustment
		/// </summary>
		/// <param name="dAmount">Amount</param>
		/// <param name="iLineItemSetupKey">LineItemSetupKey</param>
		/// <returns>Result</returns>
		private Result GetPermittedApprovalLevelName(decimal dAmount, Int32 iLineItemSetupKey, out string sApprovalLevelName)
		{
			Result result = Result.Success;
			// The out value is set first, so callers get the default name even when the collection
			// is null or no link matches.
			sApprovalLevelName = NullDefault.StringDefault;

			IApprovalLinkCollection approvalCollection = (IApprovalLinkCollection) this.NewComponent(m_APPROVALLINKSMoniker, this.CurrentUser);
			if (approvalCollection != null)
			{
				approvalCollection.LineItemSetup = iLineItemSetupKey;
				result += approvalCollection.SetOrderBy("Amount", OrderByDirection.Ascending);
				if (result.IsSuccess)
				{
					result += approvalCollection.Load();
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
					"ApprovalCollection component is null in GetPermittedApprovalLevelName");				
			}
			// If the collection was null, the result already holds an error, so the loop never
			// touches the null reference.
			if (result.IsSuccess)
			{
				foreach (IApprovalLink objApprovalLink in approvalCollection)
				{
					// Links are sorted by ascending Amount, and the first whose Amount covers the
					// absolute adjustment wins. Example: with links at 100, 500 and 1000, an
					// amount of -250 gives abs 250, which matches the 500 link's level name.
					if (objApprovalLink.Amount >= System.Math.Abs(dAmount))
					{
						sApprovalLevelName = objApprovalLink.ApprovalLevel.Name;
						break;
					}
				}
			}
			return result;
		}
		//-----

		#endregion
	}
}
