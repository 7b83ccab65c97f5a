/*
 * Plays the menu, pause, game-over, options, credits, quit, rate and share flows end to end
 * through the Play helpers. It checks state names, PlayerPrefs, logs and scene objects.
 * Player.Press returns false when a button can't be pressed, so presses of buttons still moving on
 * screen are retried inside Play.Until. Some asserts expect false to show that a button must not
 * respond. Tests that call Play.Start again with the same folder check what a later run keeps.
 */
using System.Linq;
using GameHost;
using Java.Jalsato;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void G6_GameOverSavesStatsShowsScoreAndBestThenHomeAndRetry()
		{
			GameControl gc = Play.Round();
			Play.PlayOut();
			int score = gc.frogControl.GetScore();
			Assert.True(score > 0);
			Assert.Equal(score, PlayerPrefs.GetInt("highScore"));
			Assert.Equal(score, PlayerPrefs.GetFloat("stat_bestgamePoints"));
			// The ones digit's index is score % 10 + 12, on both the round display and the best
			// display: a score of 347 gives 19.
			Assert.Equal(score % 10 + 12, gc.thisGameScore.Ones.index);
			Assert.Equal(score % 10 + 12, gc.bestGameScore.guiHighScore.Ones.index);
			// As the first game in a fresh folder, this score is the best, so the new-best text
			// shows within 2 seconds and leaves within 10.
			Assert.True(Play.Until(() => gc.newBestText.IsActive(), 2));
			Assert.Equal(1, PlayerPrefs.GetInt("mrfrog-played-count"));
			Assert.True(Play.Until(() => !gc.newBestText.IsActive(), 10));
			Assert.True(Player.Press("Retry"));
			Assert.True(Play.Until(() => gc.getState() == "playgame", 5));
			Assert.Equal(0, gc.frogControl.GetScore());
			Play.PlayOut();
			// Home is pressed only once the new-best text is gone, and the press is retried until
			// it takes.
			Assert.True(Play.Until(() => !gc.newBestText.IsActive() && Player.Press("Home"), 10));
			Assert.Equal("mainmenu", gc.getState());
			Assert.True(Play.Until(() => Play.Buttons("PlayButton").OnScreen, 3));
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G7_PauseByEscapeButtonOrAppPauseThenResumeRetryOrHome()
		{
			GameControl gc = Play.Round();
			Player.Key(KeyCode.Escape);
			Assert.Equal("paused", gc.getState());
			// Pause sets timeScale to 0, so a second of frames leaves the level timer unchanged.
			Assert.Equal(0, Time.timeScale);
			float left = gc.levelTimer.levelTimer;
			Engine.Run(1);
			Assert.Equal(left, gc.levelTimer.levelTimer);
			Assert.True(Play.Until(() => Play.Buttons("Resume").OnScreen && Player.Press("Resume"), 3));
			Assert.True(Play.Until(() => gc.getState() == "playgame", 2));
			Assert.True(Play.Until(() => Play.Buttons("Pause").OnScreen && Player.Press("Pause"), 3));
			Assert.Equal("paused", gc.getState());
			Assert.True(Play.Until(() => Play.Buttons("PauseRetry").OnScreen && Player.Press("PauseRetry"), 3));
			Assert.True(Play.Until(() => gc.getState() == "playgame", 5));
			// Retry from pause restarts the round with the timer between 58 and 60.
			Assert.InRange(gc.levelTimer.levelTimer, 58, 60);
			Engine.Run(1);
			// Sending the app to the background pauses the game as Escape and the Pause button do,
			// and going home restores timeScale 1.
			Player.AppPause(true);
			Assert.Equal("paused", gc.getState());
			Assert.True(Play.Until(() => Play.Buttons("PauseHome").OnScreen && Player.Press("PauseHome"), 3));
			Assert.Equal("mainmenu", gc.getState());
			Assert.Equal(1, Time.timeScale);
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G10_StatsAndHighScoreLastAcrossRunsUntilAllDataIsReset()
		{
			GameControl gc = Play.Round();
			string folder = Application.persistentDataPath;
			Play.PlayOut();
			int score = gc.frogControl.GetScore();
			float eaten = gc.sm.GetLifeTimeStat("TotalBugsEaten");

			// Restarting in the same folder keeps the high score, best points and lifetime bugs
			// eaten. The reset zeroes them, and a third start shows the reset was stored.
			gc = Play.Start(folder);
			Assert.Equal(score, gc.pm.GetHighScore());
			Assert.Equal(score, gc.sm.GetBestGameStat("Points"));
			Assert.Equal(eaten, gc.sm.GetLifeTimeStat("TotalBugsEaten"));
			Assert.True(Player.Press("ShowOptionsButton"));
			Assert.True(Player.Press("ResetAllData"));
			Assert.Equal(0, gc.sm.GetLifeTimeStat("TotalBugsEaten"));
			Assert.Equal(0, gc.pm.GetHighScore());
			Play.Start(folder);
			Assert.Equal(0, Play.Gc.sm.GetBestGameStat("Points"));
		}

		[Fact]
		public void G11_SoundMusicAndGraphicsTurnOffAndStayOff()
		{
			GameControl gc = Play.Start();
			string folder = Application.persistentDataPath;
			Assert.True(Player.Press("OpenOptionsBar"));
			// The bar's x below 18 means it slid open, and above 53 means it closed.
			Assert.True(Play.Until(() => gc.optionsBar.transform.position.x < 18, 2));
			Assert.True(Player.Press("CloseOptionsBar"));
			Assert.True(Play.Until(() => gc.optionsBar.transform.position.x > 53, 2));
			// The sound buttons can't be pressed until the options are shown.
			Assert.False(Player.Press("SoundOn"));
			Assert.True(Player.Press("ShowOptionsButton"));
			// Buttons are named by the state they show: pressing SoundOn turns effects off,
			// MusicOn mutes the title music and GraphicsOff disables explosions.
			Assert.True(Player.Press("SoundOn"));
			Assert.True(Player.Press("MusicOn"));
			Assert.True(Player.Press("GraphicsOff"));
			Assert.False(gc.audioMan.IsFXEnabled());
			Assert.True(gc.audioMan.titleMusic.mute);
			Assert.True(gc.disableExplosions);

			gc = Play.Start(folder);
			Assert.False(gc.audioMan.IsFXEnabled());
			Assert.True(gc.audioMan.titleMusic.mute);
			Assert.True(gc.disableExplosions);
			Assert.True(Player.Press("ShowOptionsButton"));
			// After the restart the options show the off button, since the setting was loaded.
			Assert.True(gc.soundOffButton.active);
			Assert.True(Player.Press("SoundOff"));
			Assert.True(Player.Press("MusicOff"));
			Assert.True(Player.Press("GraphicsOn"));
			Assert.True(gc.audioMan.IsFXEnabled());
			Assert.False(gc.audioMan.titleMusic.mute);
			Assert.False(gc.disableExplosions);
			Assert.Equal(1, PlayerPrefs.GetInt("all_gfx__on"));
		}

		[Fact]
		public void G12_CreditsOpenScrollAndGoBack()
		{
			GameControl gc = Play.Start();
			Assert.True(Player.Press("Credits"));
			Assert.Equal("credits", gc.getState());
			// While the credits run, neither the Play button nor the Leaderboard button takes a
			// press.
			Assert.False(Play.Buttons("PlayButton").OnScreen && Player.Press("PlayButton"));
			Assert.True(Play.Until(() => Play.Buttons("CreditsBack").OnScreen, 2));
			Assert.False(Player.Press("Leaderboard"));
			float y = gc.creditsScroll.transform.localPosition.y;
			Engine.Run(1);
			// The credits scroll upward over a second of frames.
			Assert.True(gc.creditsScroll.transform.localPosition.y > y);
			Assert.True(Player.Press("CreditsBack"));
			Assert.Equal("mainmenu", gc.getState());
			Assert.True(Play.Until(() => Play.Buttons("PlayButton").OnScreen, 3));
		}

		[Fact]
		public void G13_EscapeOnTheMenuAsksToQuitCancelThenConfirm()
		{
			GameControl gc = Play.Start();
			Player.Key(KeyCode.Escape);
			Assert.Equal("quitprompt", gc.getState());
			Assert.True(Play.Until(() => Play.Buttons("QuitNo").OnScreen, 2));
			Assert.True(Player.Press("QuitNo"));
			Assert.Equal("mainmenu", gc.getState());
			Engine.Run(1);
			Player.Key(KeyCode.Escape);
			Assert.True(Play.Until(() => Play.Buttons("QuitYes").OnScreen, 2));
			Assert.True(Player.Press("QuitYes"));
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void G14_RatePromptAfterTheTenthGameAndRemindRaisesTheCount()
		{
			Application.persistentDataPath = Play.NewFolder();
			// The count is set to 9 before the start so that this game is the tenth, which shows
			// the rate prompt. Choosing remind sets the prompt threshold pref to 18 and clears the
			// prompt.
			PlayerPrefs.SetInt("mrfrog-played-count", 9);
			GameControl gc = Play.Round(Application.persistentDataPath);
			Play.PlayOut();
			Assert.Equal("Enjoying Mister Frog?", RateMe.Prompt[1]);
			Assert.True(Player.Rate("remind"));
			Assert.Equal(18, PlayerPrefs.GetInt("mrfrog-played-count-prompt-amount"));
			Assert.Null(RateMe.Prompt);
		}

		[Fact]
		public void G15_ShareSendsTheScore()
		{
			Java.ShareDialog.Shared.Clear();
			GameControl gc = Play.Round();
			Play.PlayOut();
			Assert.True(Player.Press("Share"));
			// The share's subject is the game name, its text holds the score, and the share sheet
			// log joins both.
			Assert.Equal("Mister Frog", Java.ShareDialog.Shared.Last()[0]);
			Assert.Contains("scored " + gc.frogControl.GetScore() + " points", Java.ShareDialog.Shared.Last()[1]);
			Assert.True(Play.Logged("share sheet: Mister Frog | " + Java.ShareDialog.Shared.Last()[1]));
		}

		[Fact]
		public void G16_G18_BannerAndWidgetOnMenusNotInPlayScoreReportedAndLeaderboardShown()
		{
			GameControl gc = Play.Start();
			// On the menu the banner shows and the service is logged in; during play the banner is
			// hidden and Leaderboard takes no press.
			Assert.True(gc.adBanner.shown);
			Assert.True(JalsatoService.LoggedIn);
			Assert.True(Player.Press("Leaderboard"));
			Play.Round();
			Assert.False(Play.Gc.adBanner.shown);
			Assert.False(Player.Press("Leaderboard"));
			Assert.False(JalsatoService.WidgetShown);
			Play.PlayOut();
			gc = Play.Gc;
			Assert.True(gc.adBanner.shown);
			// Each Scores entry holds the board id as Item1 and the score as Item3.
			Assert.Contains(JalsatoService.Scores, s => s.Item1 == "1620" && s.Item3 == gc.frogControl.GetScore());
			Assert.True(Play.Logged("Jalsato leaderboard 1620: score " + gc.frogControl.GetScore() + " reported"));
			// The first press opens the ranking list.
			Player.Press("Leaderboards");
			Assert.Equal(2, JalsatoService.LastLaunchMode);
			// The launch JSON carries the logged-in user id "1".
			Assert.Contains("\"user_id\":\"1\"", JalsatoService.LastLaunchJson);
			Assert.True(Play.Logged("Jalsato dashboard: mode 2 " + JalsatoService.LastLaunchJson));
		}

		[Fact]
		public void G21_TappingTheNameOpensTheKeyboardAndTheTypedNameIsKept()
		{
			Play.Start();
			GUIText name = GameObject.Find("PlayerName").GetComponent<GUIText>();
			Assert.Equal("Enter Name", name.text);
			// Tapping at y 22.5 opens the keyboard; the typed name replaces "Enter Name" and is
			// saved under idtPlayerName.
			Player.Tap(new Vector3(0, 22.5f, 0));
			Assert.True(Player.Type("Freddy"));
			Assert.Equal("Freddy", name.text);
			Assert.Equal("Freddy", PlayerPrefs.GetString("idtPlayerName"));
		}

		[Fact]
		public void G22_SceneryPiecesRunByThemselves()
		{
			// From the start: the candle holds its speech until it shows one.
			Application.persistentDataPath = Play.NewFolder();
			Scenes.Start();
			Engine.Run(1);
			Assert.DoesNotContain(Play.Get<CandleSpeechControl>("Candle").candleSpeech, s => s.active);
			GameObject eyes = GameObject.Find("BlinkingEyes");
			bool shown = eyes.renderer.enabled, changed = false;
			float angle = GameObject.Find("Electricity").transform.eulerAngles.y;
			// Allows up to 600 frames, ten seconds at Until's 60 per second, for the eyes to
			// toggle visibility once.
			for (int i = 0; i < 600 && !changed; i++) { Engine.Step(); changed = eyes.renderer.enabled != shown; }
			Assert.True(changed);
			Assert.True(Play.Until(() => GameObject.Find("Electricity").transform.eulerAngles.y != angle, 10));
			Assert.True(Play.Until(() => GameObject.FindGameObjectsWithTag("Twinkle").Any(t => t.transform.localScale != Vector3.zero), 10));
			Assert.True(Play.Until(() => Play.Get<CandleSpeechControl>("Candle").candleSpeech.Any(s => s.active), 15));
			// The camera size must equal 30 to three decimal places.
			Assert.Equal(30, Camera.main.orthographicSize, 3);
			Assert.True(Play.Until(() => GameObject.Find("FPS").guiText.text != "", 2));
		}
	}
}
