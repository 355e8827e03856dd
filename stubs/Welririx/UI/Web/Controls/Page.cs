// Stand-in for the product's platform: the page that serves the top applet of the session's stack.
namespace Welririx.UI.Web.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.Core.Context;
	using Welririx.Internal.UI.Web.Controls;

	/// <summary>
	/// A page of the top applet. "?applet=MONIKER&amp;arg=…" starts a new stack with that applet; a request
	/// for another page than the top applet's is sent there (to the start page when none is open).
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		private const string m_STACK = "Welririx.AppletStack";
		private AppletStack m_Stack;
		private ChildVisualApplet m_Applet;

		protected override void OnInit(EventArgs e)
		{
			// The applet keeps the controls' state; the page keeps none of its own.
			EnableViewState = false;
			base.OnInit(e);
			m_Stack = Session[m_STACK] as AppletStack ?? new AppletStack();
			if (Request.QueryString["applet"] != null)
			{
				m_Stack = new AppletStack();
				ChildVisualApplet.Launch(m_Stack, Request.QueryString["applet"], Request.QueryString.GetValues("arg") ?? new string[0]);
			}
			else
				m_Applet = m_Stack.Top as ChildVisualApplet;
			Session[m_STACK] = m_Stack;
			GoToTop();
			m_Applet.Attach(this);
		}

		/// <summary>
		/// Runs the first load, or binds the posted values and raises the events of the controls that
		/// posted (a button, an auto-postback field, a popup button) and the message box or search answer.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			List<string> events = new List<string>();
			if (IsPostBack && m_Applet.IsLoaded)
			{
				Dictionary<string, string> posted = new Dictionary<string, string>();
				foreach (IAppletControl control in AppletControls(this))
				{
					string value = Request.Form[control.UniqueID];
					if (value != null)
						posted[control.ID] = value;
					if (control.AppletEvent != null && (Request.Form["__EVENTTARGET"] == control.UniqueID || (control is Button && value != null)))
						events.Add(control.AppletEvent);
					if (control.PopupEvent != null && Request.Form[control.UniqueID + "$popup"] != null)
						events.Add(control.PopupEvent);
				}
				m_Applet.Post(posted);
			}
			ShowState();
			if (!m_Applet.IsLoaded)
				m_Applet.FirstLoad();
			else if (IsPostBack)
			{
				if (Request.Form["__answer"] != null)
					m_Applet.Answer(Request.Form["__answer"]);
				if (Request.Form["__choose"] != null)
					m_Applet.ChooseSearchRow(Converter.CastToInt(Request.Form["__choose"]));
				foreach (string name in events.TakeWhile(n => m_Stack.Top == m_Applet))
					m_Applet.Raise(name);
			}
		}

		/// <summary>
		/// Goes to the new top applet's page when an event opened or closed one; else shows the state.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			GoToTop();
			ShowState();
			Form.Controls.AddAt(0, new InlineBox(m_Applet));
			if (Header != null)
				Title = m_Applet.Title ?? Title;
			base.OnPreRender(e);
		}

		/// <summary>
		/// Gives each live control the state the applet keeps for it.
		/// </summary>
		private void ShowState()
		{
			foreach (IAppletControl control in AppletControls(this))
			{
				ControlState state = m_Applet.GetControlState(control.ID);
				if (state != null)
					control.Show(state, m_Applet.GetControlValueContaining(control.ID));
			}
		}

		protected override void OnUnload(EventArgs e)
		{
			if (m_Applet != null)
				m_Applet.Attach(null);
			base.OnUnload(e);
		}

		/// <summary>
		/// Sends the browser to the top applet's page unless this page serves it.
		/// </summary>
		private void GoToTop()
		{
			ChildVisualApplet top = m_Stack.Top as ChildVisualApplet;
			if (top == null)
				Response.Redirect("~/Default.aspx");
			else if (top != m_Applet || !string.Equals(top.ViewUrl, Request.Path, StringComparison.OrdinalIgnoreCase))
				Response.Redirect(top.ViewUrl);
		}

		private static IEnumerable<IAppletControl> AppletControls(Control p_Parent)
		{
			foreach (Control control in p_Parent.Controls)
			{
				if (control is IAppletControl)
					yield return (IAppletControl)control;
				foreach (IAppletControl child in AppletControls(control))
					yield return child;
			}
		}
	}
}
