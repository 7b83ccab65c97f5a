using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class LoaderTests
	{
		[Fact]
		public void G20_LoaderLightsDotsThenLoadsTheGameSceneAndGoes()
		{
			Scenes.Start();
			LevelLoadManager loader = GameObject.Find("LevelLoadManager").GetComponent<LevelLoadManager>();
			LoadingDots dots = loader.loadingDots;
			Engine.Run(0.5f);
			Assert.True(loader.isLoading);
			Engine.Run(0.2f);
			Assert.True(dots.currentDot >= 1);
			Assert.True(dots.dots[0].active);
			Engine.Run(0.5f);
			Assert.True(loader == null);
			Assert.Null(GameObject.Find("LoadingDots"));
		}
	}
}
