namespace Welririx.Billing.Tests
{
	using System;
	using System.Collections.Generic;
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
			Dictionary<string, string> values = new Dictionary<string, string>();
			for (int i = 0; i < p_Values.Length; i += 2)
				values[p_Values[i]] = p_Values[i + 1];
			ChildVisualApplet applet = Top;
			applet.Post(values);
			Result result = applet.Raise(p_sEvent);
			Top.FirstLoad();
			return result;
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
