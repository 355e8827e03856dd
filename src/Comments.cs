namespace Welririx.Billing
{
	using Welririx.Core.Business;

	public interface IComments : IBusinessComponent
	{
		string Text { get; set; }
	}

	/// <summary>
	/// A text of comments, saved with the component that holds it.
	/// </summary>
	public class Comments : BusinessComponent, IComments
	{
		public Comments() : base("Comments", "CommentsKey", null)
		{}

		public string Text
		{
			get { return Get<string>("Text"); }
			set { Set("Text", value); }
		}
	}
}
