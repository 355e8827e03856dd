namespace Welririx.Billing
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface ILineItemSetup : IBusinessComponent
	{
		int LineItemSetupKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		string Designation { get; }
		LineItemSetupTypeIndicator TypeIndicator { get; }
		LineItemSetupOneOffOption OneOffTypeIndicator { get; }
		LineItemSetup.Field LineItemType { get; }
		LineItemSetup.Field LineItemGroup { get; }
		LineItemSetup.Field ServiceOption { get; }
		ILineItemSetup DefaultAdjustmentSetup { get; }
		Result SetAmountSign(ref decimal p_dAmount);
		Result CheckForApproval(decimal p_dAmount, out bool p_bApproved);
	}

	/// <summary>
	/// The setup of a kind of line item, or of an adjustment type, found by its code.
	/// </summary>
	public class LineItemSetup : BusinessComponent, ILineItemSetup
	{
		/// <summary>
		/// A code of the setup that callers reach as a component of its own (LineItemType.Code,
		/// LineItemGroup.Code, ServiceOption.ServiceDefinition.Service).
		/// </summary>
		public class Field
		{
			private readonly LineItemSetup m_Setup;
			private readonly string m_sColumn;

			internal Field(LineItemSetup p_Setup, string p_sColumn)
			{
				m_Setup = p_Setup;
				m_sColumn = p_sColumn;
			}

			public string Code
			{
				get { return m_Setup.Get<string>(m_sColumn); }
				set { m_Setup.Set(m_sColumn, value); }
			}

			public string Service
			{
				get { return Code; }
				set { Code = value; }
			}

			public Field ServiceDefinition
			{
				get { return this; }
			}
		}

		public LineItemSetup() : base("LineItemSetup", "LineItemSetupKey", "Code")
		{}

		#region Fields

		public int LineItemSetupKey
		{
			get { return Get<int>("LineItemSetupKey"); }
			set { Set("LineItemSetupKey", value); }
		}

		public string Code
		{
			get { return Get<string>("Code"); }
			set { Set("Code", value); }
		}

		public string Description
		{
			get { return Get<string>("Description"); }
			set { Set("Description", value); }
		}

		/// <summary>
		/// "CR" for a credit, "DB" for a debit, else "".
		/// </summary>
		public string Designation
		{
			get { return Get<string>("Designation"); }
		}

		public LineItemSetupTypeIndicator TypeIndicator
		{
			get { return Get<LineItemSetupTypeIndicator>("TypeIndicator"); }
		}

		public LineItemSetupOneOffOption OneOffTypeIndicator
		{
			get { return Get<LineItemSetupOneOffOption>("OneOffTypeIndicator"); }
		}

		public Field LineItemType
		{
			get { return new Field(this, "LineItemType"); }
		}

		public Field LineItemGroup
		{
			get { return new Field(this, "LineItemGroup"); }
		}

		public Field ServiceOption
		{
			get { return new Field(this, "Service"); }
		}

		internal bool IsAdvancedApprovalRequired
		{
			get { return Get<bool>("AdvancedApproval"); }
		}

		/// <summary>
		/// The setup's default adjustment type, found from the setup's code (the Bill # popup sets only
		/// the code); an empty setup when there is none.
		/// </summary>
		public ILineItemSetup DefaultAdjustmentSetup
		{
			get
			{
				LineItemSetup source = new LineItemSetup();
				source.Code = Code;
				source.LoadByID();
				LineItemSetup setup = new LineItemSetup();
				setup.LineItemSetupKey = source.Get<int>("DefaultAdjustmentSetupKey");
				setup.LoadByKey();
				return setup;
			}
		}

		#endregion

		#region Rules

		/// <summary>
		/// A credit (CR) is negative, a debit (DB) positive; otherwise the amount stays as it is.
		/// </summary>
		public Result SetAmountSign(ref decimal p_dAmount)
		{
			if (Designation == "CR")
				p_dAmount = -Math.Abs(p_dAmount);
			else if (Designation == "DB")
				p_dAmount = Math.Abs(p_dAmount);
			return Result.Success;
		}

		/// <summary>
		/// Approved when the amount, either sign, is within the setup's approval limit.
		/// </summary>
		public Result CheckForApproval(decimal p_dAmount, out bool p_bApproved)
		{
			p_bApproved = Math.Abs(p_dAmount) <= Get<decimal>("ApprovalLimit");
			return Result.Success;
		}

		#endregion
	}
}
