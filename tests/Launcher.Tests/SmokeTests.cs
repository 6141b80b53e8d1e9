using Xunit;

public class SmokeTests
{
	[Fact]
	public void Runs()
	{
		Assert.Equal(1, 1);
	}
}
