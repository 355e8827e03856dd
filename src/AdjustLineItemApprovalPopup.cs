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
    /// Summary description for AdjustLineItemApprovalPopup.
    /// </summary>
    public class AdjustLineItemApprovalPopup : Welririx.UI.Web.Controls.Page
    {

        /// <summary>
        /// Control fields filled by the page framework from the popup markup; renaming one without
        /// the markup leaves it null.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button btnSubmit;
        protected Welririx.UI.Web.Controls.Button btnCancel;
        protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
		protected Welririx.UI.Web.Controls.TextTemplate ttCommentsLink;
		protected Welririx.UI.Web.Controls.Label lblAddViewComments;
		protected Welririx.UI.Web.Controls.UserControlContainer uccComments;
		protected Welririx.UI.Web.Controls.Label lblDescription;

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
            // The Load handler is hooked up before base.OnInit so it is in place for the rest of
            // the page lifecycle.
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
