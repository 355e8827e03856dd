namespace Welririx.Billing.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using Welririx.Core;
	using Welririx.Core.Context;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Xunit;

	/// <summary>
	/// Drives applets the way the page does, on a temp copy of the data file.
	/// </summary>
	public abstract class AppletTest : IDisposable
	{
		private readonly string m_sFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		protected readonly AppletStack Stack = new AppletStack();

		protected AppletTest()
		{
			Directory.CreateDirectory(m_sFolder);
			string data = Path.Combine(m_sFolder, "Billing.xml");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Billing.xml"), data);
			Database.Open(data);
		}

		public void Dispose()
		{
			Directory.Delete(m_sFolder, true);
		}

		/// <summary>
		/// The applet being served.
		/// </summary>
		protected ChildVisualApplet Top
		{
			get { return (ChildVisualApplet)Stack.Top; }
		}

		/// <summary>
		/// Launches an applet and requests its page.
		/// </summary>
		protected ChildVisualApplet Launch(string p_sApplet, params object[] p_Args)
		{
			Assert.True(ChildVisualApplet.Launch(Stack, "Welririx.Billing." + p_sApplet, p_Args).IsSuccess);
			Assert.True(Top.FirstLoad().IsSuccess);
			return Top;
		}

		/// <summary>
		/// Posts control values (id, value, id, value…) and raises the event, then requests the page
		/// that is on top afterwards.
		/// </summary>
		protected Result Post(string p_sEvent, params string[] p_Values)
		{
			ChildVisualApplet applet = Top;
			applet.Post(Values(p_Values));
			Result result = applet.Raise(p_sEvent);
			OpenNextPage();
			return result;
		}

		/// <summary>
		/// Posts control values with the answer to the message box, as its button does.
		/// </summary>
		protected Result Answer(string p_sButton, params string[] p_Values)
		{
			ChildVisualApplet applet = Top;
			applet.Post(Values(p_Values));
			Result result = applet.Answer(p_sButton);
			OpenNextPage();
			return result;
		}

		private static Dictionary<string, string> Values(string[] p_Values)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			for (int i = 0; i < p_Values.Length; i += 2)
				values[p_Values[i]] = p_Values[i + 1];
			return values;
		}

		/// <summary>
		/// Requests the page of the applet on top when it has not been loaded yet; the approval popup's
		/// first load needs its live description label.
		/// </summary>
		private void OpenNextPage()
		{
			if (Top != null && !Top.IsLoaded)
				Serve(Top.FirstLoad, new Welririx.UI.Web.Controls.Label { ID = "lblDescription" });
		}

		/// <summary>
		/// Runs an action while the applet's page is served with these live controls.
		/// </summary>
		protected Result Serve(Func<Result> p_Action, params System.Web.UI.Control[] p_Controls)
		{
			LivePage page = new LivePage();
			foreach (System.Web.UI.Control control in p_Controls)
				page.Controls.Add(control);
			ChildVisualApplet applet = Top;
			applet.Attach(page);
			try
			{
				return p_Action();
			}
			finally
			{
				applet.Attach(null);
			}
		}

		/// <summary>
		/// Types an account, a bill and a line item into the free-standing screen.
		/// </summary>
		protected void FillLineItem(string p_sAccount, string p_sBill, string p_sLineItem)
		{
			Launch("ManageAdjustLineItemApplet");
			Post("OnChangeAccountNumber", "ebAccountNumber", p_sAccount);
			Post("OnChangeBillNumber", "ebBillNumber", p_sBill);
			Post("OnChangeLineItem", "ebLineItem", p_sLineItem);
		}

		/// <summary>
		/// Holds live controls as a page does (a System.Web page would set up the web configuration).
		/// </summary>
		private class LivePage : System.Web.UI.Control, System.Web.UI.INamingContainer
		{}

		protected DataRowCollection Rows(string p_sTable)
		{
			return Database.Data.Tables[p_sTable].Rows;
		}

		protected object Value(string p_sControlID)
		{
			return Top.GetControlValueContaining(p_sControlID);
		}

		protected string Message(string p_sControlID)
		{
			return Top.GetControlState(p_sControlID).Message;
		}

		protected IAdjustment Adjustment
		{
			get { return (IAdjustment)Top.CompList.GetByID("Adjustment"); }
		}
	}
}
