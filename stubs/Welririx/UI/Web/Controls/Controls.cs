// Stand-in for the product's platform: thin subclasses of the ASP.NET controls that an applet's page holds.
namespace Welririx.UI.Web.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Welririx.Core;

	/// <summary>
	/// A control whose state the applet keeps: it takes the state back after the applet changed it
	/// directly (Capture) and shows it before rendering (Show).
	/// </summary>
	public interface IAppletControl
	{
		string ID { get; }
		string UniqueID { get; }
		/// <summary>
		/// The applet method the control raises: buttons on click, fields on change.
		/// </summary>
		string AppletEvent { get; }
		string PopupEvent { get; }
		void Capture(ControlState p_State);
		void Show(ControlState p_State, object p_Value);
	}

	/// <summary>
	/// A text field, bound when it has a CommonID, with an optional popup button.
	/// </summary>
	public class EditBox : TextBox, IAppletControl
	{
		private string m_sMessage;

		public string CommonID { get; set; }
		public string AppletEvent { get; set; }
		public string PopupEvent { get; set; }
		public bool Required { get; set; }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			AutoPostBack = AppletEvent != null;
		}

		public void Capture(ControlState p_State)
		{
			p_State.Enabled = Enabled;
			if (p_State.CommonID == null)
				p_State.Value = Text;
		}

		public void Show(ControlState p_State, object p_Value)
		{
			Enabled = p_State.Enabled;
			Text = p_State.Invalid ? p_State.PostedText : Converter.CastToString(p_Value);
			m_sMessage = p_State.Message;
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			base.Render(p_Writer);
			if (PopupEvent != null)
				p_Writer.Write("<input type=\"submit\" name=\"" + UniqueID + "$popup\" value=\"...\"" + (Enabled ? "" : " disabled=\"disabled\"") + " />");
			ControlState.RenderMessage(p_Writer, m_sMessage);
		}
	}

	/// <summary>
	/// A multi-line text field.
	/// </summary>
	public class HTMLComments : EditBox
	{
		public HTMLComments()
		{
			TextMode = TextBoxMode.MultiLine;
		}

		/// <summary>
		/// Renders with no indentation, which the browser would post back as part of the text.
		/// </summary>
		protected override void Render(HtmlTextWriter p_Writer)
		{
			System.IO.StringWriter text = new System.IO.StringWriter();
			base.Render(new HtmlTextWriter(text, string.Empty));
			p_Writer.Write(text.ToString());
		}
	}

	/// <summary>
	/// A drop-down list whose items the applet keeps.
	/// </summary>
	public class DropDownBox : DropDownList, IAppletControl
	{
		private string m_sMessage;

		public string AppletEvent { get; set; }
		public string PopupEvent { get { return null; } }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			AutoPostBack = AppletEvent != null;
		}

		public void Capture(ControlState p_State)
		{
			p_State.Enabled = Enabled;
			if (Items.Count > 0)
				p_State.Items = Items.Cast<ListItem>().ToList();
			p_State.Value = SelectedValue;
		}

		public void Show(ControlState p_State, object p_Value)
		{
			Enabled = p_State.Enabled;
			if (Items.Count == 0 && p_State.Items != null)
				Items.AddRange(p_State.Items.ToArray());
			if (Items.FindByValue(Converter.CastToString(p_Value)) != null)
				SelectedValue = Converter.CastToString(p_Value);
			m_sMessage = p_State.Message;
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			base.Render(p_Writer);
			ControlState.RenderMessage(p_Writer, m_sMessage);
		}
	}

	/// <summary>
	/// An item of a drop-down box.
	/// </summary>
	public class DropDownItem
	{
		public DropDownItem(string p_sText, string p_sValue, string p_sDescription)
		{
			Text = p_sText;
			Value = p_sValue;
			Description = p_sDescription;
		}

		public string Text { get; private set; }
		public string Value { get; private set; }
		public string Description { get; private set; }

		public static implicit operator ListItem(DropDownItem p_Item)
		{
			return new ListItem(p_Item.Text, p_Item.Value);
		}
	}

	/// <summary>
	/// A button that raises its applet event on click.
	/// </summary>
	public class Button : System.Web.UI.WebControls.Button, IAppletControl
	{
		public string AppletEvent { get; set; }
		public string PopupEvent { get { return null; } }

		public void Capture(ControlState p_State)
		{
			p_State.Enabled = Enabled;
		}

		public void Show(ControlState p_State, object p_Value)
		{
			Enabled = p_State.Enabled;
		}
	}

	/// <summary>
	/// A text the applet sets.
	/// </summary>
	public class Label : System.Web.UI.WebControls.Label, IAppletControl
	{
		public string AppletEvent { get { return null; } }
		public string PopupEvent { get { return null; } }

		public void Capture(ControlState p_State)
		{
			p_State.Value = Text;
		}

		public void Show(ControlState p_State, object p_Value)
		{
			if (p_State.Value != null)
				Text = Converter.CastToString(p_State.Value);
		}
	}

	/// <summary>
	/// A titled group of controls.
	/// </summary>
	public class GroupArea : Panel
	{}

	/// <summary>
	/// The bar at the top of a popup.
	/// </summary>
	public class NavigationBar : Panel
	{}

	/// <summary>
	/// A block of text and controls.
	/// </summary>
	public class TextTemplate : Panel
	{}

	/// <summary>
	/// A block holding a user's entry controls.
	/// </summary>
	public class UserControlContainer : Panel
	{}

	/// <summary>
	/// A column of a grid: the DataTable column named by DataField, or by the ID.
	/// </summary>
	public class GridColumn : Control
	{
		public string DataField { get; set; }
		public string HeaderText { get; set; }
	}

	/// <summary>
	/// A table of rows with one choice per row; its state is a GridState.
	/// </summary>
	[ParseChildren(false)]
	public class Grid : WebControl, IAppletControl
	{
		private GridState m_State = new GridState();

		public string AppletEvent { get { return null; } }
		public string PopupEvent { get { return null; } }

		/// <summary>
		/// Shows the data; the applet keeps it.
		/// </summary>
		public void AddData(DataTable p_Data)
		{
			m_State.AddData(p_Data);
		}

		public void Capture(ControlState p_State)
		{
			p_State.Value = m_State;
		}

		public void Show(ControlState p_State, object p_Value)
		{
			m_State = (GridState)p_Value;
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			List<GridColumn> columns = Controls.OfType<GridColumn>().Where(c => m_State.Data.Columns.Contains(c.DataField ?? c.ID)).ToList();
			IEnumerable<string> names = columns.Count > 0 ? columns.Select(c => c.DataField ?? c.ID) : m_State.Data.Columns.Cast<DataColumn>().Select(c => c.ColumnName);
			p_Writer.Write("<table id=\"" + ClientID + "\" border=\"1\"><tr><th></th>");
			foreach (string name in names)
				p_Writer.Write("<th>" + HttpUtility.HtmlEncode(columns.Where(c => (c.DataField ?? c.ID) == name).Select(c => c.HeaderText).FirstOrDefault() ?? name) + "</th>");
			for (int i = 0; i < m_State.Data.Rows.Count; i++)
			{
				p_Writer.Write("</tr><tr><td><input type=\"radio\" name=\"" + UniqueID + "\" value=\"" + i + "\"" + (m_State.IsSelected(i) ? " checked=\"checked\"" : "") + " /></td>");
				foreach (string name in names)
					p_Writer.Write("<td>" + HttpUtility.HtmlEncode(Converter.CastToString(m_State.Data.Rows[i][name])) + "</td>");
			}
			p_Writer.Write("</tr></table>");
		}
	}
}
