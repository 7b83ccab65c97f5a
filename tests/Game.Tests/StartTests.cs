/*
 * Starts the real scenes on a new persistent data folder and steps the engine through loading, the
 * intro and the main menu, checking each stage as time passes.
 */
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void G20_LoaderLightsDotsThenLoadsTheGameSceneAndGoes()
		{
			Application.persistentDataPath = Play.NewFolder();
			Scenes.Start();
			LevelLoadManager loader = GameObject.Find("LevelLoadManager").GetComponent<LevelLoadManager>();
			LoadingDots dots = loader.loadingDots;
			Engine.Run(0.5f);
			Assert.True(loader.isLoading);
			Engine.Run(0.2f);
			Assert.True(dots.dots[0].active);
			Engine.Run(0.5f);
			// Unity's == is true for a destroyed object, so the loader is gone once the game scene
			// has loaded.
			Assert.True(loader == null);
			Assert.Null(GameObject.Find("LoadingDots"));
			Assert.NotNull(GameObject.Find("GameControl"));
		}

		[Fact]
		public void G1_StartUpExportsAndLoadsTheLevelFadesTheIntroAndShowsTheMenuWithMusic()
		{
			Application.persistentDataPath = Play.NewFolder();
			Scenes.Start();
			Engine.Run(2);
			GameControl gc = Play.Gc;
			Assert.Equal("intro", gc.getState());
			// The first start exports level 0 to the new folder and loads it, giving one block
			// with two squadrons.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "WaveData0.xml")));
			Assert.Equal(1, gc.levelEditor.battleList.GetNumBlocks());
			Assert.Equal(2, gc.levelEditor.battleList.GetBlock(0).GetSequence(0).GetNumSquadrons());
			Assert.False(Play.Buttons("PlayButton").OnScreen);
			// Six more seconds take the intro to the main menu, where the title music plays.
			Engine.Run(6);
			Assert.Equal("mainmenu", gc.getState());
			Assert.Null(GameObject.Find("IntroScreen"));
			Assert.True(Play.Buttons("PlayButton").OnScreen);
			Assert.True(gc.audioMan.titleMusic.isPlaying);
			Assert.Empty(Play.Errors());
		}
	}
}
