namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IEmployee : IBusinessComponent
	{
		string EmployeeID { get; set; }
		string Name { get; set; }
	}

	/// <summary>
	/// An employee, found by his employee ID, with the approval level he holds.
	/// </summary>
	public class Employee : BusinessComponent, IEmployee
	{
		public Employee() : base("Employee", "EmployeeKey", "EmployeeID")
		{}

		public string EmployeeID
		{
			get { return Get<string>("EmployeeID"); }
			set { Set("EmployeeID", value); }
		}

		public string Name
		{
			get { return Get<string>("Name"); }
			set { Set("Name", value); }
		}

		internal int ApprovalLevelKey
		{
			get { return Get<int>("ApprovalLevelKey"); }
		}
	}
}
