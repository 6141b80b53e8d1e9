using System.IO;
using LORRITOR.Sitekeeper.UI;
using Xunit;

namespace SKUI.Tests
{
	/// <summary>
	/// The help file Help > Sitekeeper Help and the pages' Help buttons open.
	/// </summary>
	[Collection("console")]
	public class HelpTests
	{
		[Fact]
		public void TheHelpFileSKAppNamesIsBesideItsAssembly()
		{
			Assert.Equal(Path.Combine(Path.GetDirectoryName(typeof(SKApp).Assembly.Location), "sitekeeper.chm"), SKApp.HelpFile);
			Assert.True(File.Exists(SKApp.HelpFile), SKApp.HelpFile);
		}
	}
}
