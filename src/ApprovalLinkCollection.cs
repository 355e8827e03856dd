namespace Welririx.Billing
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using Welririx.Core;
	using Welririx.Core.Data;

	public interface IApprovalLinkCollection : IEnumerable<IApprovalLink>
	{
		/// <summary>
		/// The key of the setup whose links are loaded.
		/// </summary>
		int LineItemSetup { get; set; }
		Result SetOrderBy(string p_sProperty, OrderByDirection p_Direction);
		Result Load();
		Result CheckMaxAmount(decimal p_dAmount, out bool p_bValid);
	}

	/// <summary>
	/// The approval links of a line item setup.
	/// </summary>
	public class ApprovalLinkCollection : List<IApprovalLink>, IApprovalLinkCollection
	{
		private string m_sOrderBy = "Amount";
		private OrderByDirection m_Direction = OrderByDirection.Ascending;

		public int LineItemSetup { get; set; }

		public Result SetOrderBy(string p_sProperty, OrderByDirection p_Direction)
		{
			m_sOrderBy = p_sProperty;
			m_Direction = p_Direction;
			return Result.Success;
		}

		/// <summary>
		/// Loads the setup's links in the order set.
		/// </summary>
		public Result Load()
		{
			List<IApprovalLink> links = new List<IApprovalLink>();
			foreach (DataRow row in Database.Data.Tables["ApprovalLink"].Rows)
			{
				if (Converter.CastToInt(row["LineItemSetupKey"]) == LineItemSetup)
				{
					ApprovalLink link = new ApprovalLink();
					link.ApprovalLinkKey = Converter.CastToInt(row["ApprovalLinkKey"]);
					link.LoadByKey();
					links.Add(link);
				}
			}
			Func<IApprovalLink, object> key = l => PropertyPath.Get(l, m_sOrderBy);
			Clear();
			AddRange(m_Direction == OrderByDirection.Ascending ? links.OrderBy(key) : links.OrderByDescending(key));
			return Result.Success;
		}

		/// <summary>
		/// Valid when the amount, either sign, is within the setup's largest link.
		/// </summary>
		public Result CheckMaxAmount(decimal p_dAmount, out bool p_bValid)
		{
			Result result = Load();
			p_bValid = Count > 0 && Math.Abs(p_dAmount) <= this.Max(l => l.Amount);
			return result;
		}
	}
}
