using Xunit;

namespace Tests
{
	public class SmokeTests
	{
		[Fact]
		public void HangarOpens()
		{
			string output = Play.Run("show MoneyShower");
			Assert.Contains("Count \"0\"", output);
		}
	}
}
