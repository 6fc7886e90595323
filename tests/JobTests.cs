using System;
using System.IO;
using UnityEngine;
using Xunit;

// One test for each job of the game.
public class JobTests : Play
{
	[Fact]
	public void SplashFillsTheScreenThenTheMenuLoadsAfterTwoSeconds()
	{
		Engine.Load(0);
		Engine.Run(1.9f);
		Assert.Equal(new[] { "Texture splash (0, 0, 800 x 480)" }, GUI.drawn);
		Engine.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
