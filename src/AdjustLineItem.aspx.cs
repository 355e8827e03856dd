namespace Welririx.Billing
{
    #region  Namespaces

    using System;
    using Welririx;
    using Welririx.Core;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.Internal.UI.Web;
    using Welririx.Internal.UI.Web.Controls;

    #endregion

	/// <summary>
	/// Summary description for AdjustLineItem.
	/// </summary>

	public class AdjustLineItem : Welririx.UI.Web.Controls.Page
	{

		/// <summary>
		/// Designer-declared controls; each field name has to match a server control ID in the
		/// markup or the field stays null at runtime.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.GroupArea gaLineItemAdjustmentInformation;
		protected Welririx.UI.Web.Controls.EditBox ebAccountNumber;
		protected Welririx.UI.Web.Controls.EditBox ebBillNumber;
		protected Welririx.UI.Web.Controls.DropDownBox ddbTransactionDesignator;
		protected Welririx.UI.Web.Controls.EditBox ebAdjustedBy;
		protected Welririx.UI.Web.Controls.EditBox ebAdjustmentDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebAdjustmentType;
		protected Welririx.UI.Web.Controls.EditBox ebAmount;
		protected Welririx.UI.Web.Controls.EditBox ebReason;
		protected Welririx.UI.Web.Controls.EditBox ebAdjustedByName;
		protected Welririx.UI.Web.Controls.EditBox ebReasonDesc;
		protected Welririx.UI.Web.Controls.EditBox ebAdjustmentTypeDescription;
		protected Welririx.UI.Web.Controls.GroupArea gaComments;
		protected Welririx.UI.Web.Controls.HTMLComments htmlComments;

		//-----

		protected void Page_Load(object sender, System.EventArgs e)
		{}

		//--

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
            InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is already wired
			// when the base page starts its lifecycle.
			base.OnInit(e);
		}

		//--

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }

		//-----

	}
}
