// Stand-in for the product's platform: the inline message box and search window, and the control that
// shows them with the applet's errors at the top of its page.
namespace Welririx.Internal.UI.Web.Controls
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// A message waiting for one of its buttons.
	/// </summary>
	public class MessageBox
	{
		public MessageBox(string p_sText, string[] p_Buttons, EventDelegate p_Handler)
		{
			Text = p_sText;
			Buttons = p_Buttons;
			Handler = p_Handler;
		}

		public string Text { get; private set; }
		public string[] Buttons { get; private set; }
		public EventDelegate Handler { get; private set; }
	}

	/// <summary>
	/// Rows waiting for the user to choose one.
	/// </summary>
	public class SearchWindow
	{
		public SearchWindow(string p_sTitle, DataTable p_Data, Func<int, Result> p_Choose)
		{
			Title = p_sTitle;
			Data = p_Data;
			Choose = p_Choose;
		}

		public string Title { get; private set; }
		public DataTable Data { get; private set; }
		public Func<int, Result> Choose { get; private set; }
	}

	/// <summary>
	/// Renders the applet's errors, message box and search window; a button posts __answer or __choose.
	/// </summary>
	public class InlineBox : Control
	{
		private readonly ChildVisualApplet m_Applet;

		public InlineBox(ChildVisualApplet p_Applet)
		{
			m_Applet = p_Applet;
		}

		protected override void Render(HtmlTextWriter p_Writer)
		{
			foreach (string error in m_Applet.Errors)
				p_Writer.Write("<p class=\"error\" style=\"color:#b00\">" + HttpUtility.HtmlEncode(error) + "</p>");
			m_Applet.Errors.Clear();
			MessageBox box = m_Applet.MessageBox;
			if (box != null)
			{
				p_Writer.Write("<div class=\"msgbox\" style=\"border:1px solid #888;padding:8px\"><p>" + HttpUtility.HtmlEncode(box.Text) + "</p>");
				foreach (string button in box.Buttons)
					p_Writer.Write("<button type=\"submit\" name=\"__answer\" value=\"" + button + "\">" + button + "</button> ");
				p_Writer.Write("</div>");
			}
			SearchWindow search = m_Applet.Search;
			if (search != null)
			{
				p_Writer.Write("<div class=\"search\" style=\"border:1px solid #888;padding:8px\"><b>" + HttpUtility.HtmlEncode(search.Title) + "</b><table><tr><th></th>");
				foreach (DataColumn column in search.Data.Columns)
					p_Writer.Write("<th>" + HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
				for (int i = 0; i < search.Data.Rows.Count; i++)
				{
					p_Writer.Write("</tr><tr><td><button type=\"submit\" name=\"__choose\" value=\"" + i + "\">Choose</button></td>");
					foreach (object cell in search.Data.Rows[i].ItemArray)
						p_Writer.Write("<td>" + HttpUtility.HtmlEncode(Converter.CastToString(cell)) + "</td>");
				}
				p_Writer.Write("</tr></table></div>");
			}
		}
	}
}
