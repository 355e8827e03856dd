// Stand-in for the product's platform: the components an applet holds, by id.
namespace Welririx.Core.Collections
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// The components of an applet, each under an id.
	/// </summary>
	public class ComponentList : IEnumerable<object>
	{
		private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

		public void Add(object p_Component, string p_sID)
		{
			m_Components[p_sID] = p_Component;
		}

		/// <summary>
		/// The component under the id, null when there is none.
		/// </summary>
		public object GetByID(string p_sID)
		{
			object component;
			return m_Components.TryGetValue(p_sID, out component) ? component : null;
		}

		public IEnumerator<object> GetEnumerator()
		{
			return m_Components.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
