// Stand-in for the product's platform: what an applet keeps of one control of its page between requests.
namespace Welririx.UI.Web
{
	using System.Collections.Generic;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// One control of an applet's page, as declared in its markup, with its value, Enabled flag and message.
	/// </summary>
	public class ControlState
	{
		public ControlState(string p_sType, IDictionary<string, string> p_Attributes)
		{
			string value;
			ID = p_Attributes["ID"];
			CommonID = p_Attributes.TryGetValue("CommonID", out value) ? value : null;
			AppletEvent = p_Attributes.TryGetValue("AppletEvent", out value) ? value : null;
			PopupEvent = p_Attributes.TryGetValue("PopupEvent", out value) ? value : null;
			Required = p_Attributes.TryGetValue("Required", out value) && value == "true";
			Enabled = !(p_Attributes.TryGetValue("Enabled", out value) && value == "false");
			Value = p_sType == "Grid" ? new GridState() : null;
		}

		public string ID { get; private set; }
		/// <summary>
		/// The property the control is bound to, null when unbound.
		/// </summary>
		public string CommonID { get; private set; }
		public string AppletEvent { get; private set; }
		public string PopupEvent { get; private set; }
		public bool Required { get; private set; }
		public bool Enabled { get; set; }
		/// <summary>
		/// The value of an unbound control (a Grid's is its GridState).
		/// </summary>
		public object Value { get; set; }
		public List<ListItem> Items { get; set; }
		public string PostedText { get; set; }
		/// <summary>
		/// The message shown beside the control.
		/// </summary>
		public string Message { get; set; }
		public bool Invalid { get; set; }

		/// <summary>
		/// Writes a control's message after it.
		/// </summary>
		public static void RenderMessage(HtmlTextWriter p_Writer, string p_sMessage)
		{
			if (!string.IsNullOrEmpty(p_sMessage))
				p_Writer.Write("<span class=\"msg\" style=\"color:#b00\"> " + HttpUtility.HtmlEncode(p_sMessage) + "</span>");
		}
	}
}
