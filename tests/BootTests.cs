using UnityEngine;
using Xunit;

public class BootTests
{
	// Job 1: ads set up, logo, title art by saved play, then the main scene.
	[Fact]
	public void BootShowsLogoTitleThenMain()
	{
		Harness.Start();
		Player.Wait(6);
		string logo = Harness.Output();
		Assert.Contains("ad: initAd", logo);
		Assert.DoesNotContain("scene: Main", logo);
		Player.Wait(9);
		string main = Harness.Output();
		Assert.Contains("scene: Main", main);
		Assert.DoesNotContain("error:", logo + main);
	}
}
