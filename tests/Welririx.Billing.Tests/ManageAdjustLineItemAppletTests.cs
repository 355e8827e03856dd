[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
	using Xunit;

	public class ManageAdjustLineItemAppletTests : AppletTest
	{
		[Fact]
		public void OpensFreeStandingWithTheUserAndTheDate()
		{
			Launch("ManageAdjustLineItemApplet");

			Assert.Equal("E100", Value("ebAdjustedBy"));
			Assert.NotEqual(default(System.DateTime), Adjustment.AdjustmentDateTime);
			Assert.True(Top.GetControlState("ebAccountNumber").Enabled);
		}
	}
}
