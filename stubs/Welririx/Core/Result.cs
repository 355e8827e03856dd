// Stand-in for the product's platform: the outcome of an operation, a list of entries.
namespace Welririx.Core
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// How serious a result entry is.
	/// </summary>
	public enum ResultSeverity { Information, Warning, Error }

	/// <summary>
	/// One entry of a result: who raised it, its code, severity and message.
	/// </summary>
	public class ResultEntry
	{
		public object Source;
		public long Code;
		public ResultSeverity Severity;
		public string Message;
	}

	/// <summary>
	/// The outcome of an operation: success while it holds no Error entry.
	/// </summary>
	public class Result
	{
		#region Fields

		private readonly List<ResultEntry> m_Entries = new List<ResultEntry>();
		private bool m_NoDataFound;

		#endregion

		#region Constructors

		private Result()
		{}

		public Result(object source, long code, ResultSeverity severity, string message)
		{
			m_Entries.Add(new ResultEntry { Source = source, Code = code, Severity = severity, Message = message });
		}

		#endregion

		#region Properties

		/// <summary>
		/// A new empty result.
		/// </summary>
		public static Result Success
		{
			get { return new Result(); }
		}

		/// <summary>
		/// A success marked as a load that found nothing.
		/// </summary>
		public static Result NoDataFound
		{
			get { return new Result { m_NoDataFound = true }; }
		}

		public bool IsSuccess
		{
			get { return !m_Entries.Any(e => e.Severity == ResultSeverity.Error); }
		}

		public bool IsNoDataFound
		{
			get { return m_NoDataFound; }
		}

		/// <summary>
		/// The code of the first error, 0 when there is none.
		/// </summary>
		public long Code
		{
			get { return m_Entries.Where(e => e.Severity == ResultSeverity.Error).Select(e => e.Code).FirstOrDefault(); }
		}

		public IList<ResultEntry> Entries
		{
			get { return m_Entries.AsReadOnly(); }
		}

		#endregion

		/// <summary>
		/// Joins two results into a new one, leaving both unchanged.
		/// </summary>
		public static Result operator +(Result p_First, Result p_Second)
		{
			Result result = new Result();
			foreach (Result part in new[] { p_First, p_Second })
			{
				if (part != null)
				{
					result.m_Entries.AddRange(part.m_Entries);
					result.m_NoDataFound |= part.m_NoDataFound;
				}
			}
			return result;
		}
	}
}
