/*
 * Checks that starting on the clean scene moves to loaded level 1 within three frames and removes
 * its Clean object.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void CleanSceneSwitchesToTheEntryScene()
	{
		GameHost.Fast = true;
		GameHost.Start(10);
		Assert.NotNull(GameObject.Find("Clean").GetComponent<Entry_Clean>());
		GameHost.RunFrames(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameObject.Find("Clean"));
	}
}
