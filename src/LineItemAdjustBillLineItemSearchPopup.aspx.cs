using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    /// <summary>
    /// This is the page behind m_PAGEURL. Its control IDs ebBillKey and grdLineItemSetup must match
    /// the constants the applet looks up.
    /// </summary>
    public class LineItemAdjustBillLineItemSearchPopup : Welririx.UI.Web.Controls.Page
    {
        protected HtmlForm form1;
        protected GroupArea gaBillLineItem;
        protected EditBox ebBillKey;
        protected Grid grdLineItemSetup;
        /// <summary>
        /// Each grid column ID matches a DataColumn name that LoadDataTable builds. gcBillNumber
        /// has a DataColumn but no field here.
        /// </summary>
        protected GridColumn gcBillKey;
        protected GridColumn gcLineItem;
        protected GridColumn gcLineItemType;
        protected GridColumn gcLineItemGroup;
        protected GridColumn gcService;
        protected GridColumn gcValue;
        protected GridColumn gcBillAmt;
        protected GridColumn gcLineItemKey;
        protected EditBox ebLineItemSetupCode;
        protected EditBox ebType;
        protected EditBox ebGroup;
        protected EditBox ebService;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent must run before base.OnInit so that Page_Load is wired up before the
        /// Load event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///	Required method for Designer support - do not modify
        ///	the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
