/*
 * Holds an adjustment of a line item: its component children (account, line item, employees, type
 * setup, reason, priority, comments, approval level) and its amount, designator and status. Record
 * copies each child's key or code into this record's own fields, then saves.
 * GetAdvanceApprovalInstance hands this object to an AdvancedApproval, which reads the type setup
 * and the adjusting employee's level to set ApprovalLevel and Status. LineItem.AdjustLineItem and
 * AdjustmentApproval.Record both call Record.
 */
namespace Welririx.Billing
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;

	public interface IAdjustment : IBusinessComponent
	{
		IAccount Account { get; }
		ILineItem LineItem { get; }
		IEmployee AdjustedBy { get; }
		IEmployee StatusBy { get; }
		ILineItemSetup AdjustmentTypeSetup { get; }
		IReason Reason { get; }
		IApprovalPriority Priority { get; }
		IComments Comments { get; }
		IApprovalLevel ApprovalLevel { get; }
		decimal Amount { get; set; }
		/// <summary>
		/// AdvancedApproval.Submit compares this amount with each approval link's Amount and picks
		/// the lowest link whose Amount is at least this value. For example, with links of 100 and
		/// 500 and an ApprovalAmount of 250, it picks 500.
		/// </summary>
		decimal ApprovalAmount { get; set; }
		DateTime AdjustmentDateTime { get; set; }
		TransactionDesignator TransactionDesignator { get; set; }
		ApprovalStatus Status { get; set; }
		bool IsAdvancedApprovalRequired { get; }
		IAdvancedApproval GetAdvanceApprovalInstance();
	}

	/// <summary>
	/// An adjustment of a line item: its type, amount, designator, reason, priority, comments, who made
	/// it and when, and where it stands with approval.
	/// </summary>
	public class Adjustment : BusinessComponent, IAdjustment
	{
		public Adjustment() : base("Adjustment", "AdjustmentKey", null)
		{}

		#region Components

		public IAccount Account
		{
			get { return Child<Account>("Account"); }
		}

		public ILineItem LineItem
		{
			get { return Child<LineItem>("LineItem"); }
		}

		public IEmployee AdjustedBy
		{
			get { return Child<Employee>("AdjustedBy"); }
		}

		public IEmployee StatusBy
		{
			get { return Child<Employee>("StatusBy"); }
		}

		public ILineItemSetup AdjustmentTypeSetup
		{
			get { return Child<LineItemSetup>("AdjustmentTypeSetup"); }
		}

		public IReason Reason
		{
			get { return Child<Reason>("Reason"); }
		}

		public IApprovalPriority Priority
		{
			get { return Child<ApprovalPriority>("Priority"); }
		}

		public IComments Comments
		{
			get { return Child<Comments>("Comments"); }
		}

		public IApprovalLevel ApprovalLevel
		{
			get { return Child<ApprovalLevel>("ApprovalLevel"); }
		}

		#endregion

		#region Fields

		public decimal Amount
		{
			get { return Get<decimal>("Amount"); }
			set { Set("Amount", value); }
		}

		public decimal ApprovalAmount
		{
			get { return Get<decimal>("ApprovalAmount"); }
			set { Set("ApprovalAmount", value); }
		}

		public DateTime AdjustmentDateTime
		{
			get { return Get<DateTime>("AdjustmentDateTime"); }
			set { Set("AdjustmentDateTime", value); }
		}

		public TransactionDesignator TransactionDesignator
		{
			get { return Get<TransactionDesignator>("TransactionDesignator"); }
			set { Set("TransactionDesignator", value); }
		}

		public ApprovalStatus Status
		{
			get { return Get<ApprovalStatus>("Status"); }
			set { Set("Status", value); }
		}

		/// <summary>
		/// Whether the adjustment type asks for advanced approval.
		/// </summary>
		public bool IsAdvancedApprovalRequired
		{
			// Read from the AdjustmentTypeSetup child each time, so it reflects whatever setup
			// that child holds at that moment.
			get { return Child<LineItemSetup>("AdjustmentTypeSetup").IsAdvancedApprovalRequired; }
		}

		/// <summary>
		/// AdjustmentApproval.Record reads this after the adjustment has been saved, to store the
		/// adjustment's key on the approval.
		/// </summary>
		internal int Key
		{
			get { return Get<int>("AdjustmentKey"); }
		}

		/// <summary>
		/// Submit compares this with the chosen link's level key. Equal or greater gives APPROVED;
		/// lower gives Pending.
		/// </summary>
		internal int AdjustedByLevelKey
		{
			get { return Child<Employee>("AdjustedBy").ApprovalLevelKey; }
		}

		#endregion

		public IAdvancedApproval GetAdvanceApprovalInstance()
		{
			// Each call makes a new AdvancedApproval over this same object, so whatever Submit
			// decides is written back onto this adjustment.
			return new AdvancedApproval(this);
		}

		/// <summary>
		/// Saves the adjustment with the keys of its components.
		/// </summary>
		internal Result Record()
		{
			// Every child is read here, so each one should be filled before Record is called.
			// Comments are stored as text, and employees by EmployeeID rather than by key.
			Set("LineItemKey", LineItem.LineItemKey);
			Set("AccountKey", Account.AccountKey);
			Set("AdjustmentTypeSetupKey", AdjustmentTypeSetup.LineItemSetupKey);
			Set("ReasonCode", Reason.Code);
			Set("PriorityCode", Priority.Code);
			Set("Comments", Comments.Text);
			Set("AdjustedByID", AdjustedBy.EmployeeID);
			Set("StatusByID", StatusBy.EmployeeID);
			Set("ApprovalLevelKey", ApprovalLevel.ApprovalLevelKey);
			return Save();
		}
	}
}
