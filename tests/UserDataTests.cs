/*
 * Feeds experience to the lobby's UserData across a threshold of 100: 60 points leaves the level
 * alone, and 110 raises it to 2 with the next threshold at 400. The levelcheck flag reads true
 * exactly once after that.
 */
using UnityEngine;
using Xunit;

public class UserDataTests : Play
{
	[Fact]
	public void ExperienceRaisesTheLevelOnceAtTheThreshold()
	{
		Profile(5000, 1, 100);
		Enter("Lobby");
		UserData user = User;
		user.AddExperience(60);
		Assert.False(user.levelcheck());
		user.AddExperience(50);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("LastLevelExperience"));
		Assert.Equal(400f, PlayerPrefs.GetFloat("ExperienceToLevel"));
		Assert.Equal(110f, PlayerPrefs.GetFloat("Experience"));
		Assert.True(user.levelcheck());
		Assert.False(user.levelcheck());
		NoScriptThrew();
	}
}
