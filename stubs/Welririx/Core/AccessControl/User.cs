// Stand-in for the product's platform: the signed-in user. Sign-in is not rebuilt; the employee comes
// from the EmployeeID application setting.
namespace Welririx.Core.AccessControl
{
	using System.Configuration;

	/// <summary>
	/// The signed-in user.
	/// </summary>
	public class User
	{
		private readonly UserEmployee m_Employee = new UserEmployee();

		/// <summary>
		/// The user as the EmployeeID setting names him.
		/// </summary>
		public static User Current
		{
			get
			{
				User user = new User();
				user.m_Employee.EmployeeID = ConfigurationManager.AppSettings["EmployeeID"] ?? NullDefault.StringDefault;
				return user;
			}
		}

		public UserEmployee Employee
		{
			get { return m_Employee; }
		}
	}

	/// <summary>
	/// The employee record of a user.
	/// </summary>
	public class UserEmployee
	{
		public string EmployeeID { get; set; }
	}
}
