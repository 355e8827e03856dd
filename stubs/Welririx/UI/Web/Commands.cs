// Stand-in for the product's platform: commands an applet sends to its page; they change the applet's
// control state at once and so apply at the next render of that page.
namespace Welririx.UI.Web
{
	using System.Linq;
	using Welririx.Core;
	using Welririx.Internal.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	public enum PageValidationMode { None, Server, ClientAndServer }

	/// <summary>
	/// The page of an applet, live or not, that takes its commands.
	/// </summary>
	public class AppletPage
	{
		private readonly ChildVisualApplet m_Applet;

		public AppletPage(ChildVisualApplet p_Applet)
		{
			m_Applet = p_Applet;
		}

		public Result AddCommand(Command p_Command)
		{
			return p_Command.Apply(m_Applet);
		}
	}

	/// <summary>
	/// A command to an applet's page.
	/// </summary>
	public abstract class Command
	{
		internal abstract Result Apply(ChildVisualApplet p_Applet);

		/// <summary>
		/// The state of the control, or an error when the page has no such control.
		/// </summary>
		internal static Result Find(ChildVisualApplet p_Applet, string p_sControlID, out ControlState p_Control)
		{
			p_Control = p_Applet.GetControlState(p_sControlID);
			return p_Control != null ? Result.Success
				: new Result(p_Applet, 1, ResultSeverity.Error, "Control " + p_sControlID + " not found on the page.");
		}
	}

	/// <summary>
	/// Shows a text beside a control.
	/// </summary>
	public class CmdSetValidationMsg : Command
	{
		private readonly string m_sControlID;
		private readonly string m_sText;

		public CmdSetValidationMsg(string p_sControlID, string p_sText)
		{
			m_sControlID = p_sControlID;
			m_sText = p_sText;
		}

		internal override Result Apply(ChildVisualApplet p_Applet)
		{
			ControlState control;
			Result result = Find(p_Applet, m_sControlID, out control);
			if (result.IsSuccess)
				control.Message = m_sText;
			return result;
		}
	}

	/// <summary>
	/// Disables or enables a button.
	/// </summary>
	public class CmdSetInternalButtonDisabled : Command
	{
		private readonly string m_sButtonID;
		private readonly bool m_bDisabled;

		public CmdSetInternalButtonDisabled(string p_sButtonID, bool p_bDisabled)
		{
			m_sButtonID = p_sButtonID;
			m_bDisabled = p_bDisabled;
		}

		internal override Result Apply(ChildVisualApplet p_Applet)
		{
			return p_Applet.SetControlAttribute(m_sButtonID, "Enable", !m_bDisabled);
		}
	}

	/// <summary>
	/// Shows a message box inline on the applet's page.
	/// </summary>
	public class CmdShowMessageBox : Command
	{
		public enum MessageBoxType { OK, OKCANCEL }

		public enum MessageBoxButton { OK, Yes, No, Cancel, CloseApplet }

		private readonly MessageBox m_Box;

		public CmdShowMessageBox(string p_sText, MessageBoxType p_Type, EventDelegate p_Handler, params MessageBoxButton[] p_Buttons)
		{
			m_Box = new MessageBox(p_sText, p_Buttons.Select(b => b.ToString()).ToArray(), p_Handler);
		}

		internal override Result Apply(ChildVisualApplet p_Applet)
		{
			p_Applet.MessageBox = m_Box;
			return Result.Success;
		}
	}
}
