// Stand-in for the product's platform: the handler an applet hands to a popup or message box.
namespace Welririx.UI.Web.Events
{
	using Welririx.Core;

	/// <summary>
	/// A handler called with what a popup or message box returns.
	/// </summary>
	public delegate Result EventDelegate(params object[] p_Args);
}
