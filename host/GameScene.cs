// The game scene ("_Game"), built in code as the scene file would hold it: every object that the
// scripts find by name, their components and inspector fields, and the prefabs they instantiate.
// Art is blank; sounds and animation clips only have lengths.
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
	/// <summary>
	/// Builds the whole game scene in one call. Each helper below creates one subtree and returns
	/// its main component, so that Build can wire references between subtrees. Because objects are
	/// created in call order, a helper can take as arguments only the objects made before it, and
	/// back-references are assigned once both ends exist.
	/// </summary>
	public static class GameScene
	{
		/// <summary>The folder of the shipped data files (the level file, the objective catalogue).</summary>
		public static string DataFolder = AppContext.BaseDirectory;

		static readonly string[] Statistics = { "Points", "TimeBugBad", "TimeBugGood", "FreezeClock", "TotalBugsEaten", "NormalFly", "NormalFlyTwo", "NormalFlyThree", "FastFly", "StrongFly", "Spider", "SpiderCombo", "SameFlyCombos", "Combos" };

		/// <summary>
		/// A one-second sound with the given name, for clips whose length is never set in this
		/// scene.
		/// </summary>
		static AudioClip Clip(string name) { return Sound(name, 1); }

		/// <summary>
		/// Reads Level.xml here and ObjectivesData.xml in ObjectivesManagerObject, both from
		/// DataFolder, so a missing file makes the File call throw and stops the build part-way.
		/// Build.Buttons is static and keyed by name, so a second call replaces the first call's
		/// entries.
		/// </summary>
		public static void Build()
		{
			// The camera sits 10 units in front of the origin. A normalScreenWidth of 90 matches
			// the 90 x 60 unit view that the menu positions below are laid out for.
			GameObject camera = Obj("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(CameraSizeAdjust));
			// The tag is what lets Unity's Camera.main lookup find this camera.
			camera.tag = "MainCamera";
			camera.GetComponent<CameraSizeAdjust>().normalScreenWidth = 90;

			// Managers found by name. Their order gives the Awake/Start order the scripts rely on:
			// GameSaveLoad and BattleList before GameControl.
			Add<UIManager>("UIManager");
			// Created early because the speed clock, tongue and battle list all take this manager
			// as an argument.
			AudioManager audioMan = AudioManagerObject();
			ProfileManager pm = Add<ProfileManager>("ProfileManager");
			StatsManager sm = Add<StatsManager>("_StatsManager");
			// Array.ConvertAll gives one Statistic per name, in the same order as Statistics.
			sm.statistics = Array.ConvertAll(Statistics, n => new Statistic { name = n, description = n });
			// A template for stat rows; it is not placed in the scene.
			sm.guiStatDisplay = Prefab("StatDisplay", typeof(Renderer), typeof(exSpriteFont));
			GameSaveLoad gameSaveLoad = Add<GameSaveLoad>("GameSaveLoad");
			BattleList battleList = Add<BattleList>("_BattleList");
			AchievementManager am = Add<AchievementManager>("_AchievementManager");
			// Five score achievements, each named after its target. For example, 1000 becomes
			// "Score1000" with TargetProgress 1000.
			am.Achievements = Array.ConvertAll(new[] { 250, 500, 1000, 2000, 3000 }, n => new AchievementManager.Entry { Name = "Score" + n, TargetProgress = n });
			am.displayAchievement = Prefab("AchievementEarned", typeof(Renderer), typeof(AchievementEarned));
			// This bare container later gets the three objective panels, and MenuObjects moves it
			// under ObjectivesView.
			GameObject objectivesContainer = Obj("_Objectives_Container", null);
			ObjectivesMenuControl omc = objectivesContainer.AddComponent<ObjectivesMenuControl>();
			// Fills the objectives from the XML catalogue, so it throws if the file is absent or
			// malformed.
			ObjectivesManager om = ObjectivesManagerObject();
			PlayerLevelManager plm = Add<PlayerLevelManager>("_PlayerLevelManager");
			plm.bl = battleList;
			// Ten player levels, indexed 0 to 9.
			plm.playerLevels = new PlayerLevel[10];
			// Level i (0-based) is named Level(i+1), needs 5+5i stars, and earns a multiplier of
			// min(3+i, 10). For example, i=0 gives Level1, 5 stars, 3; i=7 gives Level8, 40 stars,
			// 10; i=9 gives Level10, 50 stars, still capped at 10.
			for (int i = 0; i < plm.playerLevels.Length; i++)
				plm.playerLevels[i] = new PlayerLevel { levelName = "Level" + (i + 1), starsRequiredToComplete = 5 + 5 * i, maxMultiplierLevelEarned = Math.Min(3 + i, 10) };
			NextRankBoard rankBoard = Add<NextRankBoard>("_NextRankBoard");
			rankBoard.levelUpEffect = Prefab("LevelUpEffect", typeof(Renderer));
			// Eleven multiplier templates, so index i holds "Multiplier x(i+1)": index 0 is x1 and
			// index 10 is x11.
			rankBoard.multipliers = new GameObject[11];
			// Each multiplier is a separate Prefab, so each is its own template rather than one
			// shared object.
			for (int i = 0; i < rankBoard.multipliers.Length; i++) rankBoard.multipliers[i] = Prefab("Multiplier x" + (i + 1), typeof(Renderer), typeof(exSprite));
			omc.nextRankBoard = rankBoard.gameObject;
			// The flower template carries a Particles child, so every clone gets its own
			// particles.
			omc.flowerPrefab = Prefab("Flower", typeof(Renderer), typeof(Flower));
			Particles("Particles", omc.flowerPrefab.transform);
			// The chained assignment hands one FlowerEffect template to both the Flower component
			// and the menu control.
			omc.flowerPrefab.GetComponent<Flower>().showFlowerEffectPrefab = omc.showFlowerEffectPrefab = Prefab("FlowerEffect", typeof(Renderer));
			// Three empty flower slots. Nothing here fills them; this file sets only the
			// positions.
			omc.flowers = new GameObject[3];
			omc.flowerPositions = new Vector3[5];
			// Five positions two units apart on the x axis: -4, -2, 0, 2 and 4.
			for (int i = 0; i < 5; i++) omc.flowerPositions[i] = new Vector3(-4 + 2 * i, 0, 0);
			omc.objectivesPanels = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// Panels are named _ObjectiveBackground_1 to _3 and are parented to the container,
				// so they move with it.
				GameObject panel = Obj("_ObjectiveBackground_" + (i + 1), objectivesContainer.transform, typeof(Renderer), typeof(ObjectivePanel));
				// Progress is nested under Description, not directly under the panel: the inner
				// Text call makes Description, and its transform becomes Progress's parent.
				Text("Progress", Text("Description", panel.transform).transform);
				omc.objectivesPanels[i] = panel;
			}
			// A root-level scroll list with three rows. Each row has four text fields and a
			// complete and an incomplete icon object.
			GameObject scrollList = Obj("EZGUI_ObjectivesScrollList", null, typeof(UIScrollList));
			for (int i = 0; i < 3; i++)
			{
				UIAchieveDisplay row = Add<UIAchieveDisplay>("Objective Row " + (i + 1), scrollList.transform);
				row.Name = Text("Name", row.transform); row.Description = Text("Description", row.transform);
				row.Points = Text("Points", row.transform); row.Progress = Text("Progress", row.transform);
				row.IconComplete = Obj("Complete", row.transform); row.IconInComplete = Obj("Incomplete", row.transform);
			}

			// The level timer, with a Time text child and a 60-unit level duration.
			GUITimeControl timer = Add<GUITimeControl>("__GUITimeControl");
			timer.display = Text("Time", timer.transform);
			timer.levelDuration = 60;
			// Needs the audio and objectives managers, which is why both are built above.
			SpeedClock speedClock = SpeedClockObject(audioMan, om);

			GameObject gameControlObject = Obj("GameControl", null);
			GameControl gc = gameControlObject.AddComponent<GameControl>();
			// The tongue is built before the frog because FrogObject takes the tongue. The frog
			// back-references are filled in on the next lines.
			TongueControl tongue = TongueObject(gc, audioMan, speedClock, timer);
			FrogControl frog = FrogObject(gc, tongue);
			// These assignments close the cycle: the clock, the tongue and the frog could not have
			// the frog before it existed.
			speedClock.frogControl = frog; speedClock.playerMan = plm; tongue.frogControl = frog;
			// The AI needs both the frog and the tongue, so it comes after both. tongue.ai is set
			// afterwards for the same reason.
			AIDirector ai = AIDirectorObject(gc, frog, tongue);
			tongue.ai = ai;
			// The editor builds the level-part templates and gives the block and squadron
			// templates to battleList as well.
			LevelEditor editor = EditorObject(gc, battleList, gameSaveLoad);

			gameSaveLoad.battleList = battleList;
			gameSaveLoad.levelEdit = editor;
			// Fills the battle list's references and builds its own children, including the
			// spider, freeze clock and tutorial parts.
			BattleListFields(battleList, gc, timer, om, am, audioMan, speedClock, tongue);

			gc.ai = ai; gc.frogControl = frog; gc.tongueControl = tongue; gc.levelEditor = editor; gc.gameSaveLoad = gameSaveLoad;
			// The whole level file is read into one TextAsset, which GameControl holds as its
			// level data.
			gc.levelFile = new TextAsset(File.ReadAllText(Path.Combine(DataFolder, "Level.xml")));
			gc.levelTimer = timer; gc.speedClock = speedClock; gc.audioMan = audioMan; gc.pm = pm; gc.sm = sm; gc.am = am; gc.om = om;
			// The main menu, game and game over camera positions are all set to the camera's
			// starting point (0, 0, -10).
			gc.cameraPosMainMenu = gc.camGamePosition = gc.cameraPosGameOver = camera.transform.position;
			// One AudioSource on the GameControl object, holding the Ambience clip.
			gc.ambience = Source(gameControlObject, Clip("Ambience"));
			// The whip loop, both whip end sounds and the title music refer to that same
			// AudioSource as the ambience, not to separate ones.
			gc.whipLoopSound = gc.whipEndSoundOne = gc.whipEndSoundTwo = gc.titleMusic = gc.ambience;
			gc.fingerTrail = Particles("FingerTrail", null);
			// Searches the frog's children, so it finds the FrogAnimation that FrogObject added to
			// the "Frog" child. It must therefore run after FrogObject.
			gc.frogAnim = frog.GetComponentInChildren<FrogAnimation>();
			gc.freezeImage = Sprite("FreezeImage", null).gameObject.AddComponent<FreezeImage>();
			// The chained assignment gives the GameControl and the tongue one shared WhiteFlash
			// object.
			gc.flash = tongue.flash = Sprite("WhiteFlash", null).gameObject.AddComponent<WhiteFlash>();
			// FrogBlack is parented to the frog, and its eyes and smoke are its own children. body
			// reuses the exSprite that Sprite put on FrogBlack itself.
			gc.frogBlack = Sprite("FrogBlack", frog.transform).gameObject.AddComponent<FrogBlack>();
			gc.frogBlack.eyes = Sprite("Eyes", gc.frogBlack.transform); gc.frogBlack.body = gc.frogBlack.GetComponent<exSprite>();
			gc.frogBlack.smoke = Particles("Smoke", gc.frogBlack.transform);
			gc.freezeMessage = Sprite("FreezeMessage", null).gameObject;
			gc.diamondEffect = Prefab("DiamondFlash", typeof(Renderer), typeof(exSprite), typeof(DiamondFlash));
			// Seven bug-catch effect templates, indexed 0 to 6.
			gc.SFXPrefabs = new GameObject[7];
			GameObject fragment = Prefab("Fragment", typeof(Renderer), typeof(exSprite));
			// Only one Fragment template is made before the loop, and all seven effects point at
			// it.
			for (int i = 0; i < 7; i++)
			{
				// Each name is built from i cast to SFX, so it uses that enum member's name, or
				// the bare number if SFX defines no member for that value.
				gc.SFXPrefabs[i] = Prefab("BugCatchFX " + (SFX)i, typeof(SfxBugCatch));
				Sprite("StarBurst", gc.SFXPrefabs[i].transform);
				SfxBugCatch sfx = gc.SFXPrefabs[i].GetComponent<SfxBugCatch>();
				// Each effect has a StarBurst sprite child and is set to six fragments.
				sfx.numFragments = 6;
				sfx.starBurstFragment = fragment;
			}
			// Score digits with no parent, so they sit at the scene root.
			gc.thisGameScore = ScoreDigits("ThisGameScore", null);
			gc.bestGameScore = Text("BestGameScore", null).gameObject.AddComponent<HighScoreDisplay>();
			// The best score's digit set is nested under the HighScoreDisplay text object.
			gc.bestGameScore.guiHighScore = ScoreDigits("BestScoreDigits", gc.bestGameScore.transform);
			gc.newBestText = Add<NewBest>("NewBest");
			gc.newBestText.scaleHolder = Sprite("NewBestSprite", gc.newBestText.transform).gameObject;
			Source(gc.newBestText.gameObject, Sound("NewBest", 2));
			gc.adBanner = Add<MrFrogAdMob>("AdBanner");
			gc.gc = Add<GCManager>("GCManager");
			gc.android = Add<AndroidShareDialog>("Android");
			// Clips adds an Animation with two one-second clips named "opencurtain" and
			// "closecurtain", and returns that Animation.
			gc.curtains = Clips(Obj("Curtains", null, typeof(Renderer)), "opencurtain", 1.0f, "closecurtain", 1.0f);
			gc.introScreen = Sprite("IntroScreen", null);
			gc.introScreenBG = Sprite("IntroScreenBG", null);
			// The credits are visible at the origin and hidden 60 units up, one full view height
			// above it.
			gc.creditsVisiblePos = Vector3.zero; gc.creditsHiddenPos = new Vector3(0, 60, 0);
			// The inner assignment sets gc.credits, which is created at its hidden position, and
			// then uses that object's transform as the parent of CreditsText.
			gc.creditsScroll = Add<CreditsScroller>("CreditsText", (gc.credits = Obj("Credits", null, gc.creditsHiddenPos)).transform);
			// The back button lives under the credits, so it moves with them.
			Button("CreditsBack", gc.credits.transform, gc, "CreditsBackButtonPressed");
			gc.mm = MenuManagerObject(gc);
			// Builds the menu parts and moves the objectives container under the objectives view.
			MenuObjects(gc, objectivesContainer);
			// Must come before QualityFields, which places the graphics buttons under
			// gc.graphicsOptions, and that panel is only set here.
			Panels(gc);
			QualityFields(Add<QualityControl>("QualityControl"), gc, battleList, ai, tongue);
			Obj("AndroidShare", null, typeof(OpenShareDialogJNI));
			Add<JalsatoManager>("__JALSATO");
			// Maps the numeric leaderboard id constant to the display name "High Scores" in a
			// static table.
			Java.Jalsato.JalsatoService.Leaderboards[CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE] = "High Scores";
			SceneryPieces();
		}

		static AudioManager AudioManagerObject()
		{
			GameObject g = Obj("__AudioManager", null);
			AudioManager a = g.AddComponent<AudioManager>();
			// This source, holding the InGame1 clip, sits on the manager object itself; the other
			// sources below sit on child objects.
			Source(g, Clip("InGame1"));
			a.layersSingle = new TempoLayer[3];
			// Three tempo layers, each with two 8-second samples. For example, layer 2 holds
			// Tempo2a and Tempo2b.
			for (int i = 0; i < 3; i++)
				a.layersSingle[i] = new TempoLayer { name = "Tempo" + (i + 1), samples = new[] { Sound("Tempo" + (i + 1) + "a", 8), Sound("Tempo" + (i + 1) + "b", 8) } };
			// layers and layersSingle refer to the same array, so a change through either is seen
			// by both.
			a.layers = a.layersSingle;
			// The title music gets its own child object and a 30-second looping clip.
			a.titleMusic = Source(Obj("TitleMusic", g.transform), Sound("Title", 30));
			a.titleMusic.loop = true;
			a.frozenMusic = Source(Obj("FrozenMusic", g.transform), Sound("Frozen", 8));
			// The array is sized to the number of AudioFX values.
			a.fxArray = new FX[Enum.GetValues(typeof(AudioFX)).Length];
			// Each entry is indexed by the enum value cast to int, which fits the array only while
			// the values run from 0 with no gaps. Each entry is named after its member.
			foreach (AudioFX fx in Enum.GetValues(typeof(AudioFX))) a.fxArray[(int)fx] = new FX { name = fx.ToString(), sample = Sound(fx.ToString(), 1) };
			a.tongueOut = new[] { Sound("TongueOut", 0.3f) };
			a.tongueBack = new[] { Sound("TongueBack", 0.3f) };
			a.chainSound = new AudioClip[10];
			// Chain1 to Chain10, at indices 0 to 9.
			for (int i = 0; i < 10; i++) a.chainSound[i] = Sound("Chain" + (i + 1), 1);
			a.eatFlySound = new AudioSource[4];
			// Four separate sources on children EatFly0 to EatFly3, all with a 0.3-second EatFly
			// clip.
			for (int i = 0; i < 4; i++) a.eatFlySound[i] = Source(Obj("EatFly" + i, g.transform), Sound("EatFly", 0.3f));
			a.EarnedSound = Sound("Earned", 1);
			return a;
		}

		/// <summary>The objective catalogue (ObjectivesData.xml, an array of ObjectivesData).</summary>
		static ObjectivesManager ObjectivesManagerObject()
		{
			ObjectivesManager om = Add<ObjectivesManager>("_ObjectivesManager");
			// XmlSerializer expects an array of ObjectivesData; by its default naming, the root
			// element is ArrayOfObjectivesData.
			XmlSerializer xs = new XmlSerializer(typeof(ObjectivesData[]));
			ObjectivesData[] catalogue;
			// The using block closes the file even when Deserialize throws. XmlSerializer reports
			// bad XML as an InvalidOperationException.
			using (FileStream f = File.OpenRead(Path.Combine(DataFolder, "ObjectivesData.xml"))) catalogue = (ObjectivesData[])xs.Deserialize(f);
			// One Objective per catalogue entry, in file order, copying six of the entry's m_
			// fields.
			om.Objectives = Array.ConvertAll(catalogue, d => new Objective
			{
				Name = d.m_name, Description = d.m_description, Difficulty = d.m_difficulty, RewardPoints = d.m_rewardPoints,
				StarsRewardedOnCompletion = d.m_starsRewardedOnCompletion, TargetProgress = d.m_targetProgress
			});
			om.EarnedSound = Clip("Earned");
			// The drop-down template carries a Text child, which each clone gets a copy of.
			om.displayObjective = Prefab("ObjectiveDropDown", typeof(Renderer));
			Text("Text", om.displayObjective.transform);
			// A separate root-level scroll list, not the EZGUI list built in Build.
			om.ezguiList = Add<UIScrollList>("ObjectivesList");
			return om;
		}

		static SpeedClock SpeedClockObject(AudioManager audioMan, ObjectivesManager om)
		{
			SpeedClock clock = Add<SpeedClock>("SpeedClock");
			clock.am = audioMan; clock.om = om;
			// Eleven speed levels, indexed 0 to 10.
			clock.levels = new LevelInfo[11];
			// Level i spans time scales 1+0.08i to 1.08+0.08i, so each level's maximum equals the
			// next level's minimum. For example, i=0 gives 1 to 1.08, and i=10 gives 1.8 to 1.88.
			for (int i = 0; i < clock.levels.Length; i++)
				clock.levels[i] = new LevelInfo { minTimeScale = 1 + 0.08f * i, maxTimeScale = 1.08f + 0.08f * i, tempoIncreaseOne = 2, tempoIncreaseTwo = 3 };
			// 10, the last valid index into levels, since it follows the array length.
			clock.maxLevel = clock.levels.Length - 1;
			clock.lights = new GameObject[10];
			// Ten light sprites, Light1 to Light10, as children of the clock.
			for (int i = 0; i < clock.lights.Length; i++) clock.lights[i] = Sprite("Light" + (i + 1), clock.transform).gameObject;
			clock.multipliers = new GameObject[11];
			// Eleven multiplier sprites, x1 to x11. Index i holds x(i+1), and each one gets a
			// ScoreMultiplierControl on the next line.
			for (int i = 0; i < clock.multipliers.Length; i++) clock.multipliers[i] = Sprite("x" + (i + 1), clock.transform).gameObject;
			foreach (GameObject m in clock.multipliers) m.AddComponent<ScoreMultiplierControl>();
			Source(clock.gameObject, Sound("LevelUp", 1));
			// With that indexing, index 1 is the "x2" sprite and index 3 is the "x4" sprite.
			clock.timesTwo = clock.multipliers[1]; clock.timesFour = clock.multipliers[3];
			clock.levelUp = Clip("LevelUp"); clock.levelDown = Clip("LevelDown");
			clock.levelEffect = Prefab("LevelEffect", typeof(Renderer));
			clock.guiMultiplierIncrease = Sprite("MultiplierUp", clock.transform).gameObject;
			clock.guiMultiplierDecrease = Sprite("MultiplierDown", clock.transform).gameObject;
			// The up and down displays are built the same way by LevelDisplay, so they differ only
			// in name.
			clock.levelUpDisplay = LevelDisplay("LevelUpDisplay", clock.transform);
			clock.levelDownDisplay = LevelDisplay("LevelDownDisplay", clock.transform);
			return clock;
		}

		static LevelUp LevelDisplay(string name, Transform parent)
		{
			// A LevelUp with an empty atlas and a Scale holder; its number sprite sits under the
			// holder, so scaling the holder scales the number.
			LevelUp l = Add<LevelUp>(name, parent);
			l.levelAtlas = new exAtlas();
			l.scaleHolder = Obj("Scale", l.transform);
			l.LevelNumber = Sprite("Number", l.scaleHolder.transform);
			return l;
		}

		static GuiNewScore ScoreDigits(string name, Transform parent)
		{
			// Five digit sprites, ones to ten-thousands, under a Scale holder, with an empty
			// atlas.
			GuiNewScore s = Add<GuiNewScore>(name, parent);
			s.comboAtlas = new exAtlas();
			s.scaleHolder = Obj("Scale", s.transform);
			s.Ones = Sprite("Ones", s.scaleHolder.transform); s.Tens = Sprite("Tens", s.scaleHolder.transform);
			s.Hundreds = Sprite("Hundreds", s.scaleHolder.transform); s.Thousands = Sprite("Thousands", s.scaleHolder.transform);
			s.TenThousands = Sprite("TenThousands", s.scaleHolder.transform);
			return s;
		}

		static TongueControl TongueObject(GameControl gc, AudioManager audioMan, SpeedClock speedClock, GUITimeControl timer)
		{
			// The tongue object and its fixed start position are the same point, (0, -20, 0),
			// which is 5 units above the frog.
			GameObject g = Obj("Tongue", null, new Vector3(0, -20, 0));
			Source(g, Clip("Whip"));
			TongueControl t = g.AddComponent<TongueControl>();
			t.tongueFixedStartPos = new Vector3(0, -20, 0);
			t.gameControl = gc; t.audioMan = audioMan; t.speedClock = speedClock; t.clock = timer;
			// The tongue's line is a BezierLine on a child. Its two textures are 1 x 1 blanks
			// named "Tongue" and "SpiderTongue".
			t.bezier = Obj("TongueLine", g.transform, typeof(Renderer)).AddComponent<BezierLine>();
			t.bezier.normalTexture = new Texture2D(1, 1) { name = "Tongue" };
			t.bezier.spiderTexture = new Texture2D(1, 1) { name = "SpiderTongue" };
			// Both chain texts are ChainText components on Text children of the tongue.
			t.chainText = Text("ChainText", g.transform).gameObject.AddComponent<ChainText>();
			t.chainAwardText = Text("ChainAwardText", g.transform).gameObject.AddComponent<ChainText>();
			// The three combo explosions are root-level objects; QualityFields later reads two of
			// them back from the tongue.
			t.comboExplosion = Explosion("ComboExplosion"); t.comboExplosion2 = Explosion("ComboExplosion2");
			t.colorComboExplosion = Explosion("ColorComboExplosion");
			t.eatbugEffect = Prefab("EatBugEffect", typeof(Renderer));
			t.comboDisplay = new Blitz[10];
			// Ten Blitz sprites, "Chain Blitz 1" to "Chain Blitz 10", as tongue children.
			for (int i = 0; i < 10; i++) t.comboDisplay[i] = Sprite("Chain Blitz " + (i + 1), g.transform).gameObject.AddComponent<Blitz>();
			t.comboReward = new Combo[5];
			// Five combo rewards, each with four digit sprites (ones to thousands), one fewer than
			// ScoreDigits builds.
			for (int i = 0; i < t.comboReward.Length; i++)
			{
				// The chained assignment stores the new Combo in the array and keeps a local for
				// filling its fields.
				Combo c = t.comboReward[i] = Add<Combo>("ComboReward" + (i + 1));
				c.comboAtlas = new exAtlas();
				c.scaleHolder = Obj("Scale", c.transform);
				c.Ones = Sprite("Ones", c.scaleHolder.transform); c.Tens = Sprite("Tens", c.scaleHolder.transform);
				c.Hundreds = Sprite("Hundreds", c.scaleHolder.transform); c.Thousands = Sprite("Thousands", c.scaleHolder.transform);
			}
			t.spiderComboText = Reward("SpiderComboText");
			t.spiderReward = new SpiderReward[10];
			// Ten spider rewards. Like SpiderComboText, each is a root-level SpiderReward with a
			// Scale sprite.
			for (int i = 0; i < t.spiderReward.Length; i++) t.spiderReward[i] = Reward("SpiderReward" + (i + 1));
			return t;
		}

		static FrogComboExplosion Explosion(string name)
		{
			// A root-level sprite with a FrogComboExplosion added.
			return Sprite(name, null).gameObject.AddComponent<FrogComboExplosion>();
		}

		static SpiderReward Reward(string name)
		{
			// A SpiderReward whose scaleHolder is a sprite child named "Scale".
			SpiderReward r = Add<SpiderReward>(name);
			r.scaleHolder = Sprite("Scale", r.transform).gameObject;
			return r;
		}

		static FrogControl FrogObject(GameControl gc, TongueControl tongue)
		{
			// The frog sits at (0, -25, 0) with a sphere collider, and it is on layer 8.
			GameObject g = Obj("FrogOne", null, new Vector3(0, -25, 0), typeof(SphereCollider));
			g.layer = 8;
			// A collider radius of 4 world units.
			g.GetComponent<SphereCollider>().radius = 4;
			FrogControl f = g.AddComponent<FrogControl>();
			f.gameControl = gc; f.tc = tongue;
			// Score is a root-level object, not a child of the frog, because Add is called without
			// a parent.
			f.guiScore = Add<GUIScoreControl>("Score");
			f.guiScore.display = Text("ScoreText", f.guiScore.transform);
			f.guiScore.guiNewScore = ScoreDigits("ScoreDigits", f.guiScore.transform);
			GameObject body = Obj("Frog", g.transform, typeof(Renderer), typeof(exSprite));
			// The Frog child gets four clips: Ready 0.3, Up 0.5, Back 0.3 and Welcome 1.5 seconds.
			Clips(body, "Ready", 0.3f, "Up", 0.5f, "Back", 0.3f, "Welcome", 1.5f);
			// Added after the clips, so the Animation with all four clips is already on this
			// object.
			body.AddComponent<FrogAnimation>();
			return f;
		}

		static AIDirector AIDirectorObject(GameControl gc, FrogControl frog, TongueControl tongue)
		{
			// Eleven fly templates made by Fly, plus the time bug as badFly.
			AIDirector ai = Add<AIDirector>("AIDirector");
			ai.gameControl = gc; ai.frogControl = frog; ai.tongueControl = tongue;
			ai.normalFly = Fly("NormalFly"); ai.normalFlyTwo = Fly("NormalFlyTwo"); ai.normalFlyThree = Fly("NormalFlyThree");
			ai.fastFly = Fly("FastFly"); ai.freezeFly = Fly("FreezeFly"); ai.powerupFly = Fly("PowerupFly");
			ai.splitFly = Fly("SplitFly"); ai.babySplitFly = Fly("BabySplitFly"); ai.shieldFly = Fly("ShieldFly");
			ai.normalFish = Fly("NormalFish"); ai.underwaterFly = Fly("UnderwaterFly"); ai.badFly = TimeBug();
			return ai;
		}

		/// <summary>A fly: sprite, sound, a trail of particles on a child.</summary>
		static GameObject Fly(string name)
		{
			// A fly template with a sprite and a FlyControl, tagged "Fly".
			GameObject fly = Prefab(name, typeof(Renderer), typeof(exSprite), typeof(FlyControl));
			fly.tag = "Fly";
			// An AudioSource with no clip. TimeBug sets a clip on this source; other flies keep it
			// empty here.
			Source(fly, null);
			Particles("Trail", fly.transform);
			return fly;
		}

		/// <summary>The time bug: good (a clock, +5 s) or bad (a bomb that freezes the frog).</summary>
		static GameObject TimeBug()
		{
			// Starts from a plain fly template and then replaces the "Fly" tag with "Bug".
			GameObject bug = Fly("BadFly");
			bug.tag = "Bug";
			FlyControl fc = bug.GetComponent<FlyControl>();
			// Reaches the AudioSource that Fly added on the same object and gives it a 2-second
			// Fuse clip.
			fc.GetComponent<AudioSource>().clip = Sound("Fuse", 2);
			// The clock and bomb looks, with their particles, are children of one TimeBugVisual
			// under the bug.
			TimeBugVisual visual = Add<TimeBugVisual>("TimeBugVisual", bug.transform);
			visual.clock = Sprite("Clock", visual.transform).gameObject;
			// Gives the clock sprite one 1-second clip named "Take 001".
			visual.clockAnimation = Clips(visual.clock, "Take 001", 1.0f);
			visual.bomb = Sprite("Bomb", visual.transform).gameObject;
			visual.explode_particle = Particles("Explode", visual.transform);
			visual.bomb_sparks = Particles("Sparks", visual.transform);
			visual.smoke_trail = Particles("Smoke", visual.transform);
			fc.timeBugVisual = visual;
			fc.redXPreFab = Prefab("RedX", typeof(Renderer));
			// The time award template has its own sprite, trail and explode template. Clones of
			// the award carry the sprite and trail children.
			fc.timeAward = Prefab("TimeAward", typeof(TimeAward));
			Sprite("Sprite", fc.timeAward.transform);
			Particles("Trail", fc.timeAward.transform);
			fc.timeAward.GetComponent<TimeAward>().finalExplode = Prefab("TimeAwardExplode", typeof(Renderer));
			return bug;
		}

		static LevelEditor EditorObject(GameControl gc, BattleList battleList, GameSaveLoad gameSaveLoad)
		{
			LevelEditor editor = Add<LevelEditor>("LevelEditor");
			editor.gameControl = gc; editor.battleList = battleList; editor.gameSaveLoad = gameSaveLoad;
			// The same Click clip is stored in the field and set on the editor's own source.
			editor.buttonClick = Clip("Click");
			Source(editor.gameObject, editor.buttonClick);
			editor.pathVisual = Obj("PathVisual", editor.transform, typeof(Renderer)).AddComponent<BezierLine>();
			// Templates of the level's parts: a block holds sequences, a sequence squadrons, a
			// squadron formations, and a formation a flight path and its flies.
			FlightPath path = Prefab("FlightPath", typeof(FlightPath)).GetComponent<FlightPath>();
			// Templates are built from the innermost part outward, so each parent template can be
			// given its child template: path and flies, then formation, squadron, sequence and
			// block.
			path.levelEdit = editor;
			Flies flies = Prefab("Flies", typeof(Flies)).GetComponent<Flies>();
			Formation formation = Prefab("Formation", typeof(Formation)).GetComponent<Formation>();
			formation.tPath = path; formation.tFlies = flies;
			Squadron squadron = Prefab("Squadron", typeof(Squadron)).GetComponent<Squadron>();
			squadron.tFormation = formation;
			// A squadron template holds at most 16 formations under this field.
			squadron.maxFormations = 16;
			Sequence sequence = Prefab("Sequence", typeof(Sequence)).GetComponent<Sequence>();
			sequence.tSquadron = squadron;
			BattleBlock block = Prefab("BattleBlock", typeof(BattleBlock)).GetComponent<BattleBlock>();
			block.tSequence = sequence;
			// The editor gets four of the templates. The battle list gets only the block and the
			// squadron.
			editor.tBlock = block; editor.tSeq = sequence; editor.tSquad = squadron; editor.tForm = formation;
			battleList.tBlock = block; battleList.tSquadron = squadron;
			return editor;
		}

		static void BattleListFields(BattleList bl, GameControl gc, GUITimeControl timer, ObjectivesManager om, AchievementManager am, AudioManager audioMan, SpeedClock clock, TongueControl tongue)
		{
			// Wires the battle list to the managers and gameplay objects that Build made first.
			bl.gc = gc; bl.timer = timer; bl.om = om; bl.am = am; bl.audioMan = audioMan; bl.clock = clock; bl.tc = tongue;
			Transform t = bl.transform;
			// Seven Text children of the battle list for wave information.
			bl.numFliesInWave = Text("NumFliesInWave", t); bl.waveNumberDisplay = Text("WaveNumber", t); bl.oneByOneDisplay = Text("OneByOne", t);
			bl.whichSideDisplay = Text("WhichSide", t); bl.allSameFlyDisplay = Text("AllSameFly", t);
			bl.numFreezeInLevelDisplay = Text("NumFreeze", t); bl.numTimeInLevelDisplay = Text("NumTime", t);
			// Spider returns the pivot template, so bonusBug is the rotating pivot, not the spider
			// itself.
			bl.bonusBug = Spider();
			// The freeze clock template is tagged "FreezeClock", and its trail and tail particles
			// are its own children.
			bl.freezeClock = Prefab("FreezeClock", typeof(Renderer), typeof(exSprite), typeof(FreezeClockControl));
			bl.freezeClock.tag = "FreezeClock";
			FreezeClockControl clockControl = bl.freezeClock.GetComponent<FreezeClockControl>();
			clockControl.trailEmitter = Particles("Trail", bl.freezeClock.transform);
			clockControl.tail = Particles("Tail", bl.freezeClock.transform);
			// Five happy-ending bug templates, each tagged "Fly" like the normal flies.
			bl.happyEndingBug = HappyBug("HappyEndingBug"); bl.happyEndingBugTwo = HappyBug("HappyEndingBugTwo");
			bl.happyEndingBugThree = HappyBug("HappyEndingBugThree"); bl.happyEndingBugFour = HappyBug("HappyEndingBugFour");
			bl.happyEndingBugFive = HappyBug("HappyEndingBugFive");
			bl.happyEndingAnnounce = Prefab("HappyEndingAnnounce", typeof(Renderer), typeof(exSpriteFont), typeof(HappyEndingAnnounce));
			bl.happyEnding = Add<HappyEnding>("HappyEnding");
			bl.happyEnding.scaleHolder = Sprite("Scale", bl.happyEnding.transform).gameObject;
			Source(bl.happyEnding.gameObject, Sound("HappyEnding", 2));
			// A separate Fuse source on the battle list itself, apart from the time bug's fuse.
			bl.fuse = Source(bl.gameObject, Sound("Fuse", 2));
			// The cannon sound sits on its own child object.
			bl.cannon = Source(Obj("Cannon", t), Sound("Cannon", 1));
			bl.tutorialBoard = Add<TutorialBoard>("TutorialBoard");
			bl.tutorialBoard.goodBugHolder = Obj("GoodBugs", bl.tutorialBoard.transform);
			bl.tutorialBoard.badBugHolder = Obj("BadBugs", bl.tutorialBoard.transform);
			// One object serves as touchToPlay for both the battle list and the tutorial board.
			bl.touchToPlay = bl.tutorialBoard.touchToPlay = Text("TouchToPlay", null).gameObject;
			// The chained assignment moves the text to (0, -60, 0) and records that as its hidden
			// position, so it starts hidden. Its visible position, (0, -20, 0), is set on the next
			// line.
			bl.touchToPlayHiddenPos = bl.touchToPlay.transform.position = new Vector3(0, -60, 0);
			bl.touchToPlayVisiblePos = new Vector3(0, -20, 0);
			bl.tutorialHandOnePrefab = Prefab("HandOne", typeof(Renderer), typeof(Finger));
			bl.tutorialHandTwoPrefab = Prefab("HandTwo", typeof(Renderer), typeof(Finger));
			bl.tutorialHandThreePrefab = Prefab("HandThree", typeof(Renderer), typeof(Finger));
			// The six tutorial arrows are sprite children of the battle list.
			bl.tutOneflyArrow = Sprite("OneFlyArrow", t).gameObject; bl.tutNormalComboArrow = Sprite("ComboArrow", t).gameObject;
			bl.tutColourComboArrow = Sprite("ColourComboArrow", t).gameObject; bl.tutSpiderComboArrow = Sprite("SpiderComboArrow", t).gameObject;
			bl.tutTimeBugComboArrow = Sprite("TimeBugArrow", t).gameObject; bl.tutFreezeClockArrow = Sprite("FreezeClockArrow", t).gameObject;
			// Ten completion flags, all false on creation.
			bl.tutStateCompleted = new bool[10];
			bl.tutorialTitle = Text("TutorialTitle", null).gameObject;
			bl.tutorialDescription = Text("TutorialDescription", null).gameObject;
			bl.tutorialTips = Text("TutorialTips", null).gameObject;
		}

		/// <summary>
		/// The combo spider: a pivot that swings it across (tagged BonusBug, so that the tutorial's Resume
		/// and the clean-ups reach it), the spider on a child, and the graphic that the tongue carries
		/// off when it is caught (BonusBug: counted once, destroyed when swallowed).
		/// </summary>
		static GameObject Spider()
		{
			// The pivot template carries the Rotate component and the trail.
			GameObject pivot = Prefab("ComboSpider", typeof(Rotate));
			pivot.tag = "BonusBug";
			pivot.GetComponent<Rotate>().trail = Particles("Trail", pivot.transform);
			// The spider child is placed at world point (0, -30, 0), 30 units below the pivot's
			// starting point at the origin.
			GameObject spider = Obj("Spider", pivot.transform, new Vector3(0, -30, 0), typeof(Renderer), typeof(exSprite), typeof(BonusBugControl));
			Source(spider, Clip("SpiderCaught"));
			BonusBugControl control = spider.GetComponent<BonusBugControl>();
			// The captured graphic is its own template, separate from the pivot, and also tagged
			// "BonusBug".
			control.spiderGraphic = Prefab("CapturedSpider", typeof(Renderer), typeof(exSprite));
			control.spiderGraphic.tag = "BonusBug";
			control.death = Prefab("SpiderDeath", typeof(Renderer));
			return pivot;
		}

		static GameObject HappyBug(string name)
		{
			// Each happy bug is tagged "Fly", with trail and hit particles as children.
			GameObject bug = Prefab(name, typeof(Renderer), typeof(exSprite), typeof(HappyEndingBug));
			bug.tag = "Fly";
			HappyEndingBug h = bug.GetComponent<HappyEndingBug>();
			h.trailEmitter = Particles("Trail", bug.transform);
			h.hitEffect = Particles("Hit", bug.transform);
			return bug;
		}

		static MenuManager MenuManagerObject(GameControl gc)
		{
			MenuManager mm = Add<MenuManager>("MenuManager");
			// PlayButton is registered in Build.Buttons under that name and calls
			// PlayButtonPressed on GameControl.
			GameObject play = Button("PlayButton", null, gc, "PlayButtonPressed");
			play.transform.position = new Vector3(0, -60, 0);
			// One menu group with one item. The button is placed at that item's hidden position,
			// (0, -60, 0), on the previous line; its visible position is (0, -10, 0), with a move
			// time of 0.5.
			mm.groupTest = new[] { new MGroup { name = "PlayButton", items = new[] { new MItem { name = "PlayButton", item = play, hiddenPosition = new Vector3(0, -60, 0), visiblePosition = new Vector3(0, -10, 0), moveTime = 0.5f } } } };
			mm.test = Panel("TestPanel", null);
			return mm;
		}

		/// <summary>
		/// The buttons and moving parts of the menus, each button calling its GameControl handler. Parts that
		/// slide in and out start at their hidden positions, off screen (the view is 90 x 60 units around 0,0).
		/// </summary>
		static void MenuObjects(GameControl gc, GameObject objectivesContainer)
		{
			gc.logo = Sprite("Logo", null).gameObject;
			// The logo moves between y 20 (visible) and y 60, one full view height up (hidden).
			// The logo itself is created at the origin.
			gc.logoVisiblePos = new Vector3(0, 20, 0); gc.logoHiddenPos = new Vector3(0, 60, 0);
			gc.playButton = Obj("PlayButtonContainer", null);
			// The play button container moves between y -5 (visible) and y -60 (hidden), which is
			// off the bottom of the view.
			gc.playButtonVisiblePos = new Vector3(0, -5, 0); gc.playButtonHiddenPos = new Vector3(0, -60, 0);
			gc.optionsBar = Obj("OptionsBar", null, new Vector3(53.96543f, -23.73131f, 0));
			// The bar slides in from the right: its open tab shows at its left edge while it is closed (x 54),
			// its close button once it is open (x 18).
			gc.openOptionsBarButtonLeft = Button("OpenOptionsBar", gc.optionsBar.transform, gc, "OpenOptionsBar");
			// A local x of -12 on a bar at x 54 puts the open tab at world x 42, inside the
			// 45-unit half width. With the bar open at x 18, the tab moves to x 6.
			gc.openOptionsBarButtonLeft.transform.localPosition = new Vector3(-12, 0, 0);
			// A local x of +12 puts the close button at world x 66 while the bar is closed (off
			// screen), and at x 30 once the bar is at x 18.
			Button("CloseOptionsBar", gc.optionsBar.transform, gc, "CloseOptionsBar").transform.localPosition = new Vector3(12, 0, 0);
			gc.mainMenuButton = Obj("MainMenuButtonHolder", null);
			// Created at whatever gc.gameOverMenuHiddenPos holds when this line runs; nothing in
			// this file sets that field.
			gc.gameOverMenu = Obj("GameOverMenu", null, gc.gameOverMenuHiddenPos);
			// Name and handler pairs, one button for each pair.
			string[] gameOver = { "Home", "MainMenuButtonPressed", "Retry", "RetryButtonPressed", "Share", "ShareScore", "Leaderboards", "ShowJalsatoLeaderboards", "GameCenter", "GameCenterButtonPressed" };
			// i steps 0, 2, 4, 6, 8, so the x values are -20, -10, 0, 10, 20, all at local y -15.
			for (int i = 0; i < gameOver.Length; i += 2)
				Button(gameOver[i], gc.gameOverMenu.transform, gc, gameOver[i + 1]).transform.localPosition = new Vector3(-20 + 5 * i, -15, 0);
			gc.clock = Sprite("Clock", null).gameObject;
			// Created at the main menu hidden position, 60 units left of the centre and past the
			// left edge at -45.
			gc.objectives = Obj("ObjectivesView", null, new Vector3(-60, 0, 0));
			gc.objectivesMainMenuPosVisible = new Vector3(0, 0, 0); gc.objectivesMainMenuPosHidden = new Vector3(-60, 0, 0);
			// The end-game positions sit 10 units higher than the main menu positions.
			gc.objectivesEndGamePosVisible = new Vector3(0, 10, 0); gc.objectivesEndGamePosHidden = new Vector3(-60, 10, 0);
			gc.objectivesPauseMenuPosVisible = new Vector3(0, -10, 0);
			// The container, with the three objective panels, now follows ObjectivesView.
			objectivesContainer.transform.parent = gc.objectives.transform;
			// The back button's holder slides between x -31.1 (parked) and -16.2 (the objectives screen); the
			// button sits at its left, so that it is off screen while parked.
			gc.objectivesBackButton = Obj("ObjectivesBackHolder", null, new Vector3(-31.1f, 25, 0));
			// A local x of -15 puts the button at world x -46.1 while the holder is parked (past
			// the left edge at -45), and at -31.2 at the objectives screen.
			Button("ObjectivesBack", gc.objectivesBackButton.transform, gc, "ObjectivesBackButtonPressed").transform.localPosition = new Vector3(-15, 0, 0);
			// The hidden y of 40 is above the top edge at 30; the visible y is 25.
			gc.pauseButtonVisiblePos = new Vector3(40, 25, 0); gc.pauseButtonHiddenPos = new Vector3(40, 40, 0);
			gc.pauseButton = Button("Pause", null, gc, "PauseGame");
			// Button gives the pause button its own position, so it is moved to the hidden point
			// right after it is made.
			gc.pauseButton.transform.position = gc.pauseButtonHiddenPos;
			gc.pauseMenuVisiblePos = Vector3.zero; gc.pauseMenuHiddenPos = new Vector3(0, 60, 0);
			gc.pauseMenu = Obj("PauseMenu", null, gc.pauseMenuHiddenPos);
			string[] pause = { "Resume", "ResumeGame", "PauseHome", "PauseMenuHomeButtonPressed", "PauseRetry", "PauseMenuRetryButtonPressed" };
			for (int i = 0; i < pause.Length; i += 2)
				Button(pause[i], gc.pauseMenu.transform, gc, pause[i + 1]).transform.localPosition = new Vector3(0, 10 - 5 * i, 0);
			// Looks the Resume button up by name in Build.Buttons, so it only works after the loop
			// above has registered it.
			gc.resumeButton = Buttons["Resume"].gameObject;
			gc.quitButtonVisiblePos = Vector3.zero; gc.quitButtonHiddenPos = new Vector3(0, -60, 0);
			// The quit prompt starts 60 units down, at its hidden position, with Yes and No
			// buttons at local x -10 and +10.
			gc.quitButton = Obj("QuitPrompt", null, gc.quitButtonHiddenPos);
			Button("QuitYes", gc.quitButton.transform, gc, "ConfirmQuit").transform.localPosition = new Vector3(-10, 0, 0);
			Button("QuitNo", gc.quitButton.transform, gc, "CancelQuit").transform.localPosition = new Vector3(10, 0, 0);
			gc.tutorialButton = Sprite("OldTutorialButton", null).gameObject;
			gc.creditsButton = Sprite("OldCreditsButton", null).gameObject;
			gc.gapFillerOne = Sprite("GapFillerOne", null).gameObject;
			gc.gapFillerTwo = Sprite("GapFillerTwo", null).gameObject;
			// The player's name, a screen text at the top middle (world point 0, 22.5).
			gc.nameEntry = Obj("PlayerName", null, new Vector3(0.5f, 0.875f, 0), typeof(GUIText), typeof(PlayerNameControl));
			gc.nameEntry.GetComponent<GUIText>().anchor = TextAnchor.MiddleCenter;
		}

		/// <summary>The main menu's panels, shown after the intro; the options panels open with ShowOptionsButton.</summary>
		static void Panels(GameControl gc)
		{
			// Every panel here is a root-level UIPanel unless it is given a parent.
			gc.spotLight = Panel("SpotLight", null); gc.backBoard = Panel("BackBoard", null);
			gc.frogText = Panel("FrogText", null); gc.misterText = Panel("MisterText", null); gc.frog = Panel("FrogPanel", null);
			gc.flowers = Panel("Flowers", null);
			// The four flower panels are children of Flowers, so they move with it.
			gc.flowerOne = Panel("FlowerOne", gc.flowers.transform); gc.flowerTwo = Panel("FlowerTwo", gc.flowers.transform);
			gc.flowerThree = Panel("FlowerThree", gc.flowers.transform); gc.flowerFour = Panel("FlowerFour", gc.flowers.transform);
			gc.playButtonNew = Panel("PlayButtonPanel", null);
			gc.objectivesButton = Panel("ObjectivesButtonPanel", null);
			Button("Objectives", gc.objectivesButton.transform, gc, "ObjectivesButtonPressed");
			gc.tutorialButtonNew = Panel("TutorialButtonPanel", null);
			Button("Tutorial", gc.tutorialButtonNew.transform, gc, "TutorialButtonPressed");
			gc.creditsButtonNew = Panel("CreditsButtonPanel", null);
			Button("Credits", gc.creditsButtonNew.transform, gc, "CreditsButtonPressed");
			gc.moreGames = Panel("MoreGames", null);
			// The leaderboard button fills the more-games slot, which comes and goes with the main menu.
			gc.leaderboardButton = Panel("LeaderboardButtonPanel", gc.moreGames.transform);
			Button("Leaderboard", gc.leaderboardButton.transform, gc, "ShowJalsatoLeaderboards");
			gc.bigCircle = Panel("BigCircle", null);
			gc.optionsMenu = Panel("OptionsMenu", null);
			Button("ShowOptionsButton", gc.optionsMenu.transform, gc, "ShowOptions");
			gc.soundOptions = Panel("SoundOptions", null);
			gc.optionsButton = Panel("OptionsButtons", null);
			// The button for the on state calls TurnOffSound, and the button for the off state
			// calls TurnOnSound.
			gc.soundOnButton = Button("SoundOn", gc.optionsButton.transform, gc, "TurnOffSound");
			gc.soundOffButton = Button("SoundOff", gc.optionsButton.transform, gc, "TurnOnSound");
			Button("ResetAllData", gc.optionsButton.transform, gc, "ResetAllGameData");
			// The only button in this file with an argument: it calls setState with "editor".
			gc.levelEditButton = Button("LevelEditButton", gc.optionsButton.transform, gc, "setState", "editor");
			Button("Achievements", gc.optionsButton.transform, gc, "ShowAchievements");
			Button("AchievementsBack", gc.optionsButton.transform, gc, "HideAchievements");
			gc.musicOptions = Panel("MusicOptions", null);
			gc.musicOnButton = Button("MusicOn", gc.musicOptions.transform, gc, "TurnOffMusic");
			gc.musicOffButton = Button("MusicOff", gc.musicOptions.transform, gc, "TurnOnMusic");
			gc.graphicsOptions = Panel("GraphicsOptions", null);
			// Deactivates the option buttons, music and graphics panels. The graphics buttons that
			// QualityFields adds later are therefore created under an inactive parent.
			foreach (UIPanel closed in new[] { gc.optionsButton, gc.musicOptions, gc.graphicsOptions }) closed.gameObject.SetActive(false);
		}

		static void QualityFields(QualityControl q, GameControl gc, BattleList bl, AIDirector ai, TongueControl tongue)
		{
			// Hands the quality control the game, battle list and AI objects, and two of the
			// tongue's explosions.
			q.gc = gc; q.bl = bl; q.ai = ai;
			q.normalCombo = tongue.comboExplosion; q.colorCombo = tongue.colorComboExplosion;
			// These two buttons call QualityControl's handlers, not GameControl's.
			q.gfxOnButton = Button("GraphicsOn", gc.graphicsOptions.transform, q, "TurnOnAdvancedGraphics");
			q.gfxOffButton = Button("GraphicsOff", gc.graphicsOptions.transform, q, "TurnOffAdvancedGraphics");
		}

		/// <summary>Pieces of the scenery that run by themselves.</summary>
		static void SceneryPieces()
		{
			// Three twinkles, each tagged "Twinkle", with a Star sprite child.
			for (int i = 0; i < 3; i++)
			{
				Twinkle_01 twinkle = Add<Twinkle_01>("Twinkle" + (i + 1));
				twinkle.tag = "Twinkle";
				twinkle.myChild = Sprite("Star", twinkle.transform).gameObject;
				// Two positions per twinkle, shifted 20 units on x for each i. For example, i=0
				// gives (-20, 20, 5) and (-10, 25, 5), and i=2 gives (20, 20, 5) and (30, 25, 5).
				twinkle.twinklePositions = new[] { new Vector3(-20 + 20 * i, 20, 5), new Vector3(-10 + 20 * i, 25, 5) };
			}
			CandleSpeechControl candle = Add<CandleSpeechControl>("Candle");
			candle.candleSpeech = new GameObject[3];
			// Three speech sprites, each stored in the array and then deactivated in the same
			// expression.
			for (int i = 0; i < 3; i++) (candle.candleSpeech[i] = Sprite("Speech" + (i + 1), candle.transform).gameObject).SetActive(false);
			// Three self-contained pieces: blinking eyes, electricity, and an FPS GUIText. None of
			// them is stored in a field.
			Obj("BlinkingEyes", null, typeof(Renderer), typeof(Blink));
			Obj("Electricity", null, typeof(Renderer), typeof(ElectirictyRotate));
			Obj("FPS", null, typeof(GUIText), typeof(FramesPerSecond));
		}
	}
}
