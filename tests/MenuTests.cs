using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LogInByName()
	{
		using var s = new Session();
		s.Login("ann");
		Assert.Equal("0", s.Label("Wins"));
		Assert.Equal("100", s.Label("TrophyLabel"));
		Assert.Contains("button PlayButton", s.Look());
		Assert.Equal("ann", PlayerPrefs.GetString("MyUserName"));
	}
}
