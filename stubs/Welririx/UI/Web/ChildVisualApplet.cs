// Stand-in for the product's platform: an applet, the server-side logic behind one page. It keeps its
// page's control state (read from the page's markup) between requests, binds controls with a CommonID to
// the properties of its components, raises the events its controls name, and opens and closes popups on
// the session's applet stack. The page and the tests drive it through the same public entry points.
namespace Welririx.UI.Web
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;
	using Welririx.Core.Collections;
	using Welririx.Core.Context;
	using Welririx.Internal.UI.Web.Controls;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// An applet that drives one page.
	/// </summary>
	public abstract class ChildVisualApplet
	{
		#region Fields

		private static readonly Regex m_CONTROLTag = new Regex(@"<w:(\w+)\s([^>]*)>");
		private static readonly Regex m_ATTRIBUTE = new Regex(@"(\w+)\s*=\s*""([^""]*)""");

		private readonly ComponentList m_CompList = new ComponentList();
		private readonly Dictionary<string, object> m_StateValues = new Dictionary<string, object>();
		private readonly List<string> m_Errors = new List<string>();
		private Dictionary<string, ControlState> m_Controls;
		private AppletStack m_Stack;
		private ChildVisualApplet m_Opener;
		private EventDelegate m_OnClose;
		private ControlState m_RaisingControl;
		private Control m_LivePage;

		#endregion

		#region Properties

		/// <summary>
		/// The applet's page, under PagePath.
		/// </summary>
		protected abstract string PageUrl { get; }

		/// <summary>
		/// The application path without a trailing slash, "" at the site root (or when not hosted; the
		/// host's own domain data is read, as HttpRuntime would set up the web configuration).
		/// </summary>
		protected string PagePath
		{
			get { return (AppDomain.CurrentDomain.GetData(".appVPath") as string ?? NullDefault.StringDefault).TrimEnd('/'); }
		}

		/// <summary>
		/// The page the applet shows since it opened its view.
		/// </summary>
		public string ViewUrl { get; private set; }
		public string Title { get; private set; }
		public bool IsLoaded { get; private set; }
		public PageValidationMode PageValidationMode { get; set; }
		public bool IsClean { get; set; }
		public MessageBox MessageBox { get; internal set; }
		public SearchWindow Search { get; private set; }

		public ComponentList CompList
		{
			get { return m_CompList; }
		}

		public User CurrentUser
		{
			get { return User.Current; }
		}

		public AppletPage Page
		{
			get { return new AppletPage(this); }
		}

		/// <summary>
		/// The error messages of the last events, shown once on the page.
		/// </summary>
		public IList<string> Errors
		{
			get { return m_Errors; }
		}

		/// <summary>
		/// The controls of the applet's page, read from its markup (tags w:Type with an ID) on first use.
		/// </summary>
		private Dictionary<string, ControlState> Controls
		{
			get
			{
				if (m_Controls == null)
				{
					m_Controls = new Dictionary<string, ControlState>();
					string markup = File.ReadAllText(ServerApplication.MapPath(PageUrl.Substring(PagePath.Length)));
					foreach (Match tag in m_CONTROLTag.Matches(markup))
					{
						Dictionary<string, string> attributes = new Dictionary<string, string>();
						foreach (Match attribute in m_ATTRIBUTE.Matches(tag.Groups[2].Value))
							attributes[attribute.Groups[1].Value] = attribute.Groups[2].Value;
						if (attributes.ContainsKey("ID"))
							m_Controls[attributes["ID"]] = new ControlState(tag.Groups[1].Value, attributes);
					}
				}
				return m_Controls;
			}
		}

		#endregion

		#region Life cycle

		/// <summary>
		/// Runs when the applet is created, before any InitView.
		/// </summary>
		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		/// <summary>
		/// Runs once, the first time the applet's page is requested.
		/// </summary>
		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		/// <summary>
		/// Runs when the applet closes: drops its state values.
		/// </summary>
		protected virtual void CleanUpStateSettings()
		{
			m_StateValues.Clear();
		}

		public virtual Result InitView()
		{
			return SetViewPage(PageUrl);
		}

		/// <summary>
		/// Clears every business component of the applet.
		/// </summary>
		public virtual Result DefaultClearRule()
		{
			Result result = Result.Success;
			foreach (BusinessComponent component in m_CompList.OfType<BusinessComponent>())
				result += component.Clear();
			return result;
		}

		/// <summary>
		/// Starts an applet on a stack: creates it, sets its defaults and calls the InitView that fits the
		/// arguments (text arguments are converted to the parameter's type).
		/// </summary>
		public static Result Launch(AppletStack p_Stack, string p_sMoniker, params object[] p_Args)
		{
			return Start(p_Stack, null, null, p_sMoniker, p_Args);
		}

		private static Result Start(AppletStack p_Stack, ChildVisualApplet p_Opener, EventDelegate p_OnClose, string p_sMoniker, object[] p_Args)
		{
			Result result = Result.Success;
			ChildVisualApplet applet = ServerApplication.NewComponent(p_sMoniker, User.Current) as ChildVisualApplet;
			if (applet == null)
				return new Result(p_Opener, 1, ResultSeverity.Error, "No applet " + p_sMoniker + ".");
			applet.m_Stack = p_Stack;
			applet.m_Opener = p_Opener;
			applet.m_OnClose = p_OnClose;
			result += applet.SetDefaultValues();
			if (result.IsSuccess)
				result += applet.InvokeInitView(p_Args);
			return result;
		}

		private Result InvokeInitView(object[] p_Args)
		{
			foreach (MethodInfo method in GetType().GetMethods().Where(m => m.Name == "InitView" && m.GetParameters().Length == p_Args.Length))
			{
				ParameterInfo[] parameters = method.GetParameters();
				object[] args = new object[p_Args.Length];
				bool fits = true;
				for (int i = 0; i < args.Length && fits; i++)
				{
					Type type = parameters[i].ParameterType;
					args[i] = p_Args[i];
					if (p_Args[i] != null && !type.IsInstanceOfType(p_Args[i]))
					{
						try
						{
							fits = p_Args[i] is string && typeof(IConvertible).IsAssignableFrom(type);
							args[i] = fits ? Converter.ChangeType(p_Args[i], type) : null;
						}
						catch (FormatException)
						{
							fits = false;
						}
					}
				}
				if (fits)
					return (Result)method.Invoke(this, args);
			}
			return new Result(this, 1, ResultSeverity.Error, "No InitView of " + GetType().Name + " takes these arguments.");
		}

		#endregion

		#region Views and popups

		protected object NewComponent(string p_sMoniker, User p_User)
		{
			return ServerApplication.NewComponent(p_sMoniker, p_User);
		}

		/// <summary>
		/// Creates a child applet that calls the handler when it closes raising.
		/// </summary>
		protected Result CallChildApplet(string p_sMoniker, EventDelegate p_OnClose, params object[] p_Args)
		{
			return Start(m_Stack, this, p_OnClose, p_sMoniker, p_Args);
		}

		/// <summary>
		/// Puts the applet on top of the stack, showing the page.
		/// </summary>
		protected Result SetViewPage(string p_sUrl)
		{
			ViewUrl = p_sUrl;
			m_Stack.Push(this);
			return Result.Success;
		}

		/// <summary>
		/// Opens the page as a popup: in the same window, on top of the stack.
		/// </summary>
		protected Result OpenModalWindow(string p_sUrl, int p_iWidth, int p_iHeight, string p_sTitle)
		{
			Title = p_sTitle;
			return SetViewPage(p_sUrl);
		}

		protected Result CloseModalView()
		{
			return CloseModalView(false);
		}

		protected Result CloseModalView(bool p_bRaise)
		{
			return CloseModalView(p_bRaise, new object[0]);
		}

		/// <summary>
		/// Takes the applet off the stack, cleans it up and, when raising, calls the opener's handler
		/// with the arguments; the handler's errors show on the opener's page.
		/// </summary>
		protected Result CloseModalView(bool p_bRaise, params object[] p_Args)
		{
			m_Stack.Remove(this);
			CleanUpStateSettings();
			if (p_bRaise && m_OnClose != null)
				m_Opener.Show(m_OnClose(p_Args));
			return Result.Success;
		}

		protected Result OpenMessageBox(string p_sText, CmdShowMessageBox.MessageBoxType p_Type, EventDelegate p_Handler, params CmdShowMessageBox.MessageBoxButton[] p_Buttons)
		{
			return Page.AddCommand(new CmdShowMessageBox(p_sText, p_Type, p_Handler, p_Buttons));
		}

		/// <summary>
		/// Shows the rows behind a CommonID whose ID is like what the field holds; choosing one sets the
		/// property and reloads its component by ID.
		/// </summary>
		protected Result SystemPopupSearch(string p_sMoniker, string p_sCommonID)
		{
			return OpenSearch(p_sCommonID, p_sCommonID, (rows, owner, property, row) =>
			{
				property.SetValue(owner, Converter.ChangeType(rows.Rows[row][property.Name], property.PropertyType), null);
				return ((BusinessComponent)owner).LoadByID();
			});
		}

		/// <summary>
		/// Shows the rows behind the CommonID of the control that raised the event; choosing one calls
		/// the handler with a GridState holding that row.
		/// </summary>
		protected Result OpenGenericSearchWindow(EventDelegate p_Handler, bool p_bSingleSelect, bool p_bFilterByField, string p_sTitle)
		{
			if (m_RaisingControl == null || m_RaisingControl.CommonID == null)
				return new Result(this, 1, ResultSeverity.Error, "No bound control raised the search.");
			return OpenSearch(m_RaisingControl.CommonID, p_sTitle, (rows, owner, property, row) => p_Handler(new GridState(rows, row)));
		}

		private Result OpenSearch(string p_sCommonID, string p_sTitle, Func<DataTable, object, PropertyInfo, int, Result> p_Choose)
		{
			object owner;
			PropertyInfo property = PropertyPath.Resolve(m_CompList.GetByID(PropertyPath.First(p_sCommonID)), PropertyPath.Rest(p_sCommonID), out owner);
			BusinessComponent component = owner as BusinessComponent;
			if (component == null)
				return new Result(this, 1, ResultSeverity.Error, "Nothing to search behind " + p_sCommonID + ".");
			DataTable rows = component.Search(Converter.CastToString(property.GetValue(owner, null)));
			Search = new SearchWindow(p_sTitle, rows, row => p_Choose(rows, owner, property, row));
			return Result.Success;
		}

		#endregion

		#region State values and local strings

		protected void SaveStateValue(string p_sKey, object p_Value)
		{
			m_StateValues[p_sKey] = p_Value;
		}

		protected object GetStateValue(string p_sKey)
		{
			object value;
			return m_StateValues.TryGetValue(p_sKey, out value) ? value : null;
		}

		protected void ClearStateValue(string p_sKey)
		{
			m_StateValues.Remove(p_sKey);
		}

		/// <summary>
		/// The local string formatted with the arguments, or the id when there is none.
		/// </summary>
		protected string LoadLocalString(string p_sID, params object[] p_Args)
		{
			string text = p_sID;
			ServerApplication.Strings.LoadLocalString(ref text, this, p_sID, p_Args.Select(Converter.CastToString).ToArray());
			return text;
		}

		#endregion

		#region Controls

		protected string GetDecoratedName(string p_sName)
		{
			return p_sName;
		}

		/// <summary>
		/// The live control while the applet's page is being served, else null.
		/// </summary>
		public Control FindControl(string p_sID)
		{
			return m_LivePage == null ? null : m_LivePage.FindControl(p_sID);
		}

		/// <summary>
		/// The state of a control of the page, null when the page has none.
		/// </summary>
		public ControlState GetControlState(string p_sID)
		{
			ControlState control;
			return Controls.TryGetValue(p_sID, out control) ? control : null;
		}

		/// <summary>
		/// A control's value: the bound property, or the kept value; null when the page has no such control.
		/// </summary>
		public object GetControlValueContaining(string p_sID)
		{
			ControlState control = GetControlState(p_sID);
			if (control == null)
				return null;
			if (control.CommonID == null)
				return control.Value ?? NullDefault.StringDefault;
			object root = m_CompList.GetByID(PropertyPath.First(control.CommonID));
			return root == null ? null : PropertyPath.Get(root, PropertyPath.Rest(control.CommonID));
		}

		/// <summary>
		/// Sets a control's value: the bound property, or the kept value.
		/// </summary>
		protected Result SetControlValueContaining(string p_sID, object p_Value)
		{
			ControlState control;
			Result result = Command.Find(this, p_sID, out control);
			if (result.IsSuccess)
			{
				if (control.CommonID == null)
					control.Value = p_Value;
				else
					PropertyPath.Set(m_CompList.GetByID(PropertyPath.First(control.CommonID)), PropertyPath.Rest(control.CommonID), p_Value);
				ShowLive(control);
			}
			return result;
		}

		protected Result SetControlValue(string p_sID, object p_Value)
		{
			return SetControlValueContaining(p_sID, p_Value);
		}

		/// <summary>
		/// Sets a control's attribute; "Enable" is the one there is.
		/// </summary>
		protected internal Result SetControlAttribute(string p_sID, string p_sAttribute, object p_Value)
		{
			ControlState control;
			Result result = Command.Find(this, p_sID, out control);
			if (result.IsSuccess && p_sAttribute == "Enable")
			{
				control.Enabled = Convert.ToBoolean(p_Value);
				ShowLive(control);
			}
			else if (result.IsSuccess)
				result += new Result(this, 1, ResultSeverity.Error, "Unknown control attribute " + p_sAttribute + ".");
			return result;
		}

		private void ShowLive(ControlState p_Control)
		{
			IAppletControl live = FindControl(p_Control.ID) as IAppletControl;
			if (live != null)
				live.Show(p_Control, GetControlValueContaining(p_Control.ID));
		}

		/// <summary>
		/// False, with a message beside each, when a required control is empty or a posted value did
		/// not convert.
		/// </summary>
		protected bool ValidatePageControls()
		{
			foreach (ControlState control in Controls.Values.Where(c => c.Required && !c.Invalid))
			{
				if (Converter.CastToString(control.PostedText ?? GetControlValueContaining(control.ID)).Trim().Length == 0)
				{
					control.Invalid = true;
					control.Message = "A value is required.";
				}
			}
			return !Controls.Values.Any(c => c.Invalid);
		}

		#endregion

		#region Driving the applet (the page and the tests)

		/// <summary>
		/// Serves the applet's page (a naming container of its live controls), or none (null).
		/// </summary>
		public void Attach(Control p_Page)
		{
			m_LivePage = p_Page;
		}

		/// <summary>
		/// Runs InitialLoad the first time only.
		/// </summary>
		public Result FirstLoad()
		{
			if (IsLoaded)
				return Result.Success;
			IsLoaded = true;
			return Show(InitialLoad());
		}

		/// <summary>
		/// Takes the values posted by the page's controls: bound ones into their properties (a value
		/// that does not convert gets a message), others kept; the last messages and errors go.
		/// </summary>
		public void Post(IDictionary<string, string> p_Values)
		{
			m_Errors.Clear();
			foreach (ControlState control in Controls.Values)
			{
				control.Message = control.PostedText = null;
				control.Invalid = false;
				if (control.Value is GridState)
					((GridState)control.Value).Select(-1);
			}
			foreach (KeyValuePair<string, string> posted in p_Values)
			{
				ControlState control = GetControlState(posted.Key);
				if (control == null || !control.Enabled)
					continue;
				control.PostedText = posted.Value;
				if (control.Value is GridState)
					((GridState)control.Value).Select(Converter.CastToInt(posted.Value));
				else if (control.CommonID == null)
					control.Value = posted.Value;
				else
				{
					try
					{
						PropertyPath.Set(m_CompList.GetByID(PropertyPath.First(control.CommonID)), PropertyPath.Rest(control.CommonID), posted.Value);
					}
					catch (Exception e) when (e is FormatException || e is OverflowException)
					{
						control.Invalid = true;
						control.Message = "Not a valid value.";
					}
				}
			}
		}

		/// <summary>
		/// Calls the applet method a control names and keeps its errors for the page.
		/// </summary>
		public Result Raise(string p_sEvent)
		{
			m_RaisingControl = Controls.Values.FirstOrDefault(c => c.AppletEvent == p_sEvent || c.PopupEvent == p_sEvent);
			MethodInfo method = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(m => m.Name == p_sEvent && m.ReturnType == typeof(Result)).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null)
				return Show(new Result(this, 1, ResultSeverity.Error, "No event " + p_sEvent + "."));
			return Show((Result)method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { new object[0] }));
		}

		/// <summary>
		/// Answers the message box with a button's name.
		/// </summary>
		public Result Answer(string p_sButton)
		{
			MessageBox box = MessageBox;
			MessageBox = null;
			return box == null ? Result.Success : Show(box.Handler(p_sButton));
		}

		/// <summary>
		/// Chooses a row of the search window.
		/// </summary>
		public Result ChooseSearchRow(int p_iRow)
		{
			SearchWindow search = Search;
			Search = null;
			return search == null ? Result.Success : Show(search.Choose(p_iRow));
		}

		/// <summary>
		/// Keeps the result's errors for the page, and what the live controls were given directly.
		/// </summary>
		private Result Show(Result p_Result)
		{
			m_Errors.AddRange(p_Result.Entries.Where(e => e.Severity == ResultSeverity.Error).Select(e => e.Message));
			foreach (ControlState control in Controls.Values)
			{
				IAppletControl live = FindControl(control.ID) as IAppletControl;
				if (live != null)
					live.Capture(control);
			}
			return p_Result;
		}

		#endregion
	}
}
