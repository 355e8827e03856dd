// Stand-in for the product's platform: the applets open in one browser session, the top one served.
namespace Welririx.Core.Context
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// The stack of open applets of a session.
	/// </summary>
	public class AppletStack
	{
		private readonly List<object> m_Applets = new List<object>();

		/// <summary>
		/// The applet being served, null when none is open.
		/// </summary>
		public object Top
		{
			get { return m_Applets.LastOrDefault(); }
		}

		public void Push(object p_Applet)
		{
			if (!m_Applets.Contains(p_Applet))
				m_Applets.Add(p_Applet);
		}

		public void Remove(object p_Applet)
		{
			m_Applets.Remove(p_Applet);
		}
	}
}
