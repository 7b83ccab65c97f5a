/*
 * Runs an in-game level editor on Unity's immediate-mode GUI, building a battleList tree of
 * blocks, sequences, squadrons and formations, where each formation holds path points and flies.
 * The integer menuLevel picks the screen. OnGUI draws the mode toggle and then one of two menu
 * routines, whose buttons change menuLevel and the curr indices that address one node of the tree.
 * Dialog screens such as save, load, quit and point delay return to prevMenuLevel. Block and
 * sequence tests are stepped in Update, full playback is stepped from the GUI code, and save and
 * load go through gameSaveLoad by slot number.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// Root of the edited data. Nearly every screen reaches its node through the chain
	/// GetBlock(currBlock).GetSequence(currSequence)…, so the curr indices must be in range for the
	/// screen that is open.
	/// </summary>
	public BattleList battleList;
	public Formation formation;
	public bool moveMode;
	/// <summary>
	/// Last point accepted while drawing a path. Draw Path resets it to Vector3.zero, so a first
	/// click within minDist of the world origin is ignored.
	/// </summary>
	public Vector3 prevPoint = Vector3.zero;
	/// <summary>
	/// Smallest world distance between consecutive drawn points. With prevPoint at (0,0,0), a click
	/// at (0.05,0,0) is dropped and a click at (0.3,0,0) is added.
	/// </summary>
	public float minDist = 0.1f;
	public float maxDist = 0.2f;
	/// <summary>
	/// Screen selector: 0 editing off, 1 block list, 2 sequences of a block, 3 squadrons of a
	/// sequence, 4 formations of a squadron, 5 one formation, 6 path drawing, 7 flies, 8 one fly's
	/// start delay, 9 playback, 10 point delay, 17 and 18 slot choice for save and load, 19 to 21
	/// confirm save, load and quit, 22 confirm path.
	/// </summary>
	public int menuLevel = 1;
	/// <summary>
	/// Screen to return to when a dialog, playback or point editing ends. It is written when such a
	/// screen is entered, so entering a second one before leaving the first replaces the return
	/// target.
	/// </summary>
	public int prevMenuLevel;
	/// <summary>
	/// Indices selecting the node being edited. Menus set them when an entry is picked, and
	/// DoAutoFormationButton points them at the last entry at each level.
	/// </summary>
	public int currBlock;
	public int currSequence;
	public int currSquadron;
	public int currFormation;
	/// <summary>
	/// In this class it is only read, for the status display.
	/// </summary>
	public int currFlightPath;
	/// <summary>
	/// Index of the formation point whose delay is being edited at menuLevel 10.
	/// </summary>
	public int currPoint;
	public int currFly;
	/// <summary>
	/// Playback position used by DoPlay. Only playingBlock advances there; the sequence and
	/// squadron shown come from the block itself.
	/// </summary>
	public int playingBlock;
	public int playingSequence;
	public int playingSquadron;
	/// <summary>
	/// playInit false makes the next DoPlay call reset the indices and the battle list.
	/// finishedPlaying stops further processing in DoPlay.
	/// </summary>
	public bool playInit;
	public bool finishedPlaying;
	/// <summary>
	/// Templates cloned by AddBlock, AddSequence, AddSquadron and AddFormation.
	/// </summary>
	public BattleBlock tBlock;
	public Sequence tSeq;
	public Squadron tSquad;
	public Formation tForm;
	public GameControl gameControl;
	public GameSaveLoad gameSaveLoad;
	/// <summary>
	/// Sizes in the layout units that ConvertRect scales, not in screen pixels.
	/// </summary>
	public int defButtonWidth = 200;
	public int defButtonHeight = 100;
	/// <summary>
	/// Touch phase tracking for AddPath, so points are only collected between a touch that began
	/// and the end of that touch.
	/// </summary>
	public bool touchStarted;
	public bool touchEnded;
	public AudioClip buttonClick;
	public GUIStyle gui;
	public GUIStyle guiRed;
	public GUIStyle sliderStyle;
	public GUIStyle thumbStyle;
	public float gameSpeed = 1;
	public bool invalidLevel;
	/// <summary>
	/// Code of the last problem ValidateLevel found, from 1 to 5. A valid level leaves the previous
	/// value in place.
	/// </summary>
	public int errorCode;
	/// <summary>
	/// Slot chosen on the slot screens; 0 is the slot labeled GameData.
	/// </summary>
	public int saveFile;
	public int saveSlots = 5;
	/// <summary>
	/// False while DoEditPoint waits for a touch to pick the point; true once a point is chosen and
	/// the delay slider shows.
	/// </summary>
	public bool hasSelectedPoint = true;
	/// <summary>
	/// Set by the Test Sequence and Test Block buttons and cleared by Update when the test
	/// finishes. Each button clears the other flag.
	/// </summary>
	public bool testSequence;
	public bool testBlock;
	public bool canSelectPoint;
	public Font fontSmall;
	public Font fontBig;
	public EditMode editorMode;
	/// <summary>
	/// True while the right mouse button is held during path drawing; dragPointIndex is the point
	/// being moved.
	/// </summary>
	public bool dragPoint;
	public int dragPointIndex;
	/// <summary>
	/// Marker line mirrored alongside the formation path while drawing. Its point indices must
	/// match the formation's, since drags update both by the same index.
	/// </summary>
	public BezierLine pathVisual;

	/// <summary>
	/// Screens 480 pixels wide or less get the half-size slider thumb and the small font. This uses
	/// the same threshold at which ConvertRect halves all layout rectangles. Editing always starts
	/// in Quick mode, whatever value was set on the component.
	/// </summary>
	public void Awake()
	{
		if (Screen.width <= 480)
		{
			thumbStyle.fixedHeight = 45f;
			thumbStyle.fixedWidth = 45f;
			gui.font = fontSmall;
		}
		else
		{
			thumbStyle.fixedHeight = 90f;
			thumbStyle.fixedWidth = 90f;
			gui.font = fontBig;
		}
		editorMode = EditMode.Quick;
	}

	/// <summary>
	/// Unity calls OnGUI once per GUI event, so every button and slider below is rebuilt and tested
	/// on each event.
	/// </summary>
	public void OnGUI()
	{
		ShowSwitchModeButton();
		if (editorMode == EditMode.Quick) QuickEditModeMenu(); else NormalEditModeMenu();
	}

	public void ShowSwitchModeButton()
	{
		string displayType = null;
		if (editorMode == EditMode.Quick)
		{
			displayType = "Mode: QUICK";
		}
		else
		{
			displayType = "Mode: NORMAL";
		}
		// The toggle is drawn on every screen, including dialogs and playback.
		if (GUI.Button(ConvertRect(new Rect(250f, 10f, 150f, 50f)), displayType, gui))
		{
			if (editorMode == EditMode.Quick)
			{
				editorMode = EditMode.Normal;
			}
			else
			{
				editorMode = EditMode.Quick;
			}
		}
	}

	/// <summary>
	/// Quick mode skips the block list: level 1 draws nothing, and the Add New Formation button
	/// creates and selects a formation in one step. It has no Back button, and Exit appears only
	/// among the flies controls at level 7.
	/// </summary>
	public void QuickEditModeMenu()
	{
		// Editing controls stay hidden during play (9) and with editing off (0), so the tongue is
		// only disabled while editing.
		if (menuLevel != 9 && menuLevel != 0)
		{
			DoAutoFormationButton();
			gameControl.disableTongue(true);
		}
		// The empty branches hide the play, speed, test and exit controls while the current
		// formation has no flies at level 7, and during path drawing at level 6.
		if (menuLevel == 7 && battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).GetNumFlies() < 1)
		{
		}
		else if (menuLevel == 6)
		{
		}
		else
		{
			if (battleList.GetNumBlocks() > 0 && menuLevel == 7)
			{
				DoPlayButton();
				DoAdjustSpeedAndDelays();
				DoTestButton();
				DoExitButton();
			}
		}
		// ValidateLevel returns true when it finds a problem, so the warning shows only for a
		// faulty level and only while editing is off.
		if (menuLevel == 0 && battleList.GetNumBlocks() > 0 && ValidateLevel() == true)
		{
			DoInvalidLevelWarning();
		}
		// The status, Save and Load buttons are hidden during playback, point editing and the
		// dialogs. Because Save and Load overwrite prevMenuLevel, this keeps an open dialog's
		// return target intact.
		if (menuLevel > 0 && menuLevel != 9 && menuLevel != 10 && menuLevel != 17 && menuLevel != 18 && menuLevel != 19 && menuLevel != 20 && menuLevel != 21)
		{
			DoMenuLevelDisplay();
			DoSaveButton();
			DoLoadButton();
		}
		switch (menuLevel)
		{
			case 0:
			{
				break;
			}
			case 1:
			{
				break;
			}
			case 2:
			{
				DoSequenceMenu();
				break;
			}
			case 3:
			{
				DoSquadronMenu();
				break;
			}
			case 4:
			{
				DoFormationMenu();
				break;
			}
			case 5:
			{
				DoEditFormation();
				break;
			}
			case 6:
			{
				NewAddPathByPoint();
				break;
			}
			case 7:
			{
				EditFly();
				break;
			}
			case 8:
			{
				EditFlyStartDelay();
				break;
			}
			case 9:
			{
				DoPlay();
				break;
			}
			case 10:
			{
				DoEditPoint();
				break;
			}
			case 17:
			{
				DoSelectSave();
				break;
			}
			case 18:
			{
				DoSelectLoad();
				break;
			}
			case 19:
			{
				ConfirmSave();
				break;
			}
			case 20:
			{
				ConfirmLoad();
				break;
			}
			case 21:
			{
				ConfirmQuit();
				break;
			}
			case 22:
			{
				ConfirmPath();
				break;
			}
		}
	}

	/// <summary>
	/// Same dispatch as Quick mode. In addition, level 1 shows the block list, Exit appears on
	/// every editing screen, and Back is available from level 2 upward.
	/// </summary>
	public void NormalEditModeMenu()
	{
		if (menuLevel != 9 && menuLevel != 0)
		{
			DoExitButton();
			gameControl.disableTongue(true);
		}
		if (menuLevel == 7 && battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).GetNumFlies() < 1)
		{
		}
		else if (menuLevel == 6)
		{
		}
		else
		{
			if (battleList.GetNumBlocks() > 0 && menuLevel == 7)
			{
				DoPlayButton();
				DoAdjustSpeedAndDelays();
				DoTestButton();
			}
		}
		if (menuLevel == 0 && battleList.GetNumBlocks() > 0 && ValidateLevel() == true)
		{
			DoInvalidLevelWarning();
		}
		if (menuLevel > 0 && menuLevel != 9 && menuLevel != 10 && menuLevel != 17 && menuLevel != 18 && menuLevel != 19 && menuLevel != 20 && menuLevel != 21)
		{
			DoMenuLevelDisplay();
			DoSaveButton();
			DoLoadButton();
		}
		// Back is hidden at level 1, where there is no lower screen, and on the screens that
		// return through prevMenuLevel.
		if (menuLevel > 1 && menuLevel != 9 && menuLevel != 10 && menuLevel != 17 && menuLevel != 18 && menuLevel != 19 && menuLevel != 20 && menuLevel != 21)
		{
			DoBackButton();
		}
		switch (menuLevel)
		{
			case 0:
			{
				break;
			}
			case 1:
			{
				DoBattleBlockMenu();
				break;
			}
			case 2:
			{
				DoSequenceMenu();
				break;
			}
			case 3:
			{
				DoSquadronMenu();
				break;
			}
			case 4:
			{
				DoFormationMenu();
				break;
			}
			case 5:
			{
				DoEditFormation();
				break;
			}
			case 6:
			{
				NewAddPathByPoint();
				break;
			}
			case 7:
			{
				EditFly();
				break;
			}
			case 8:
			{
				EditFlyStartDelay();
				break;
			}
			case 9:
			{
				DoPlay();
				break;
			}
			case 10:
			{
				DoEditPoint();
				break;
			}
			case 17:
			{
				DoSelectSave();
				break;
			}
			case 18:
			{
				DoSelectLoad();
				break;
			}
			case 19:
			{
				ConfirmSave();
				break;
			}
			case 20:
			{
				ConfirmLoad();
				break;
			}
			case 21:
			{
				ConfirmQuit();
				break;
			}
			case 22:
			{
				ConfirmPath();
				break;
			}
		}
	}

	/// <summary>
	/// Restarts the current formation and turns its processing on, so it runs while the editor
	/// stays on the flies screen.
	/// </summary>
	public void DoTestButton()
	{
		Formation formation = null;
		if (GUI.Button(ConvertRect(new Rect(0f, 800f, defButtonWidth, defButtonHeight)), "TEST", gui))
		{
			formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
			formation.ResetFormation();
			formation.SetProcess(true);
		}
	}

	/// <summary>
	/// Hidden at the flies screen when the formation has no flies, and during path drawing and path
	/// confirmation, so a path cannot be abandoned halfway.
	/// </summary>
	public void DoAutoFormationButton()
	{
		if (menuLevel == 7 && battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).GetNumFlies() < 1)
		{
			return;
		}
		else if (menuLevel == 6 || menuLevel == 22)
		{
			return;
		}
		if (GUI.Button(ConvertRect(new Rect(440f, 880f, 200f, defButtonHeight)), "Add New Formation", guiRed))
		{
			// Hides the path of the formation being left, but only when a block exists to index
			// into.
			if (battleList.GetNumBlocks() > 0)
			{
				battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).ShowDrawPath(false);
			}
			// On success the selection moves to the last block, sequence, squadron and formation,
			// in that order. Each count is read after the previous index is set, and the editor
			// then enters path drawing for that formation.
			if (AddFormationAuto() == true)
			{
				prevMenuLevel = menuLevel;
				currBlock = battleList.GetNumBlocks() - 1;
				currSequence = battleList.GetBlock(currBlock).GetNumSequences() - 1;
				currSquadron = battleList.GetBlock(currBlock).GetSequence(currSequence).GetNumSquadrons() - 1;
				currFormation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetNumFormations() - 1;
				battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).ShowDrawPath(true);
				menuLevel = 6;
			}
		}
	}

	/// <summary>
	/// Drawn at level 7. The delay-point button needs at least one path point, since DoEditPoint
	/// picks the closest existing point.
	/// </summary>
	public void DoAdjustSpeedAndDelays()
	{
		var formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
		if (formation.GetNumPoints() > 0 && GUI.Button(ConvertRect(new Rect(400f, 630f, defButtonWidth, defButtonHeight)), "Add Delay Point", gui))
		{
			prevMenuLevel = menuLevel;
			hasSelectedPoint = false;
			menuLevel = 10;
			canSelectPoint = false;
		}
		// The slider is written back on every GUI event, keeping the formation speed within 0 to
		// 20 while the screen is open.
		formation.SetSpeed(GUI.HorizontalSlider(ConvertRect(new Rect(90f, 620f, 300f, 100f)), formation.GetSpeed(), 0f, 20f, sliderStyle, thumbStyle));
		GUI.Button(ConvertRect(new Rect(110f, 570f, 200f, 50f)), "Formation Speed:" + formation.GetSpeed(), gui);
	}

	/// <summary>
	/// Opens the quit dialog and records the current screen so NO returns to it.
	/// </summary>
	public void DoExitButton()
	{
		if (GUI.Button(ConvertRect(new Rect(150f, 880f, defButtonWidth, defButtonHeight)), "Exit Editor", gui))
		{
			prevMenuLevel = menuLevel;
			menuLevel = 21;
		}
	}

	public void Click()
	{
		if (!audio.isPlaying)
		{
		}
	}

	/// <summary>
	/// prevMenuLevel records the flies screen that finishPlaying returns to. Clearing playInit
	/// makes DoPlay reset the battle list on its first call, and paths are hidden for the run.
	/// </summary>
	public void DoPlayButton()
	{
		if (GUI.Button(ConvertRect(new Rect(0f, 880f, defButtonWidth, defButtonHeight)), "PLAY", gui))
		{
			prevMenuLevel = menuLevel;
			menuLevel = 9;
			playInit = false;
			finishedPlaying = false;
			gameControl.disableTongue(false);
			battleList.ShowPaths(false);
		}
	}

	/// <summary>
	/// This slider is placed by fractions of the screen size instead of through ConvertRect. Every
	/// GUI event pushes the value to the battle list through SetGameSpeed.
	/// </summary>
	public void DoGameSpeedButton()
	{
		gameSpeed = GUI.HorizontalSlider(new Rect(0.16f * Screen.width, 0.57f * Screen.height, 0.31f * Screen.width, 0.1f * Screen.height), gameSpeed, 0f, 10f, sliderStyle, thumbStyle);
		SetGameSpeed(gameSpeed);
		GUI.Button(ConvertRect(new Rect(170f, 530f, 200f, 20f)), "Game Speed = " + gameSpeed, gui);
	}

	/// <summary>
	/// Lists saveSlots buttons, placed 130 units apart: slot 3 sits at x 390 before scaling.
	/// Choosing a slot does not touch prevMenuLevel, so the confirm dialog later returns to the
	/// screen where Save was pressed, not to this list.
	/// </summary>
	public void DoSelectSave()
	{
		GUI.Button(ConvertRect(new Rect(80f, 200f, 500f, 60f)), "Select Save Slot", gui);
		for (int slot = 0; slot < saveSlots; slot++)
		{
			string slotName = null;
			if (slot == 0)
			{
				slotName = "GameData";
			}
			else
			{
				slotName = "Slot " + slot;
			}
			if (GUI.Button(ConvertRect(new Rect(slot * 130, 300f, defButtonWidth, defButtonHeight)), slotName, gui))
			{
				saveFile = slot;
				menuLevel = 19;
			}
		}
		if (GUI.Button(ConvertRect(new Rect(260f, 400f, defButtonWidth, defButtonHeight)), "CANCEL", gui))
		{
			menuLevel = prevMenuLevel;
		}
	}

	public void DoSelectLoad()
	{
		GUI.Button(ConvertRect(new Rect(80f, 200f, 500f, 60f)), "Select Load Slot", gui);
		for (int slot = 0; slot < saveSlots; slot++)
		{
			string slotName = null;
			if (slot == 0)
			{
				slotName = "GameData";
			}
			else
			{
				slotName = "Slot " + slot;
			}
			if (GUI.Button(ConvertRect(new Rect(slot * 130, 300f, defButtonWidth, defButtonHeight)), slotName, gui))
			{
				saveFile = slot;
				menuLevel = 20;
			}
		}
		if (GUI.Button(ConvertRect(new Rect(260f, 400f, defButtonWidth, defButtonHeight)), "CANCEL", gui))
		{
			menuLevel = prevMenuLevel;
		}
	}

	/// <summary>
	/// YES saves to the chosen slot. Both answers go back to the screen recorded when Save was
	/// pressed.
	/// </summary>
	public void ConfirmSave()
	{
		GUI.Button(ConvertRect(new Rect(175f, 200f, 300f, 60f)), "SAVE DATA?", gui);
		if (GUI.Button(ConvertRect(new Rect(175f, 300f, defButtonWidth, defButtonHeight)), "YES", gui))
		{
			gameSaveLoad.SaveLevelData(saveFile);
			menuLevel = prevMenuLevel;
		}
		if (GUI.Button(ConvertRect(new Rect(350f, 300f, defButtonWidth, defButtonHeight)), "NO", gui))
		{
			menuLevel = prevMenuLevel;
		}
	}

	/// <summary>
	/// YES hides all paths and hands control back through gameControl.ResetToMenu. menuLevel is
	/// restored first, so a later return to the editor resumes on that screen.
	/// </summary>
	public void ConfirmQuit()
	{
		GUI.Button(ConvertRect(new Rect(175f, 200f, 300f, 60f)), "Quit Editor?", gui);
		if (GUI.Button(ConvertRect(new Rect(175f, 300f, defButtonWidth, defButtonHeight)), "YES", gui))
		{
			menuLevel = prevMenuLevel;
			battleList.ShowPaths(false);
			gameControl.ResetToMenu();
		}
		if (GUI.Button(ConvertRect(new Rect(350f, 300f, defButtonWidth, defButtonHeight)), "NO", gui))
		{
			menuLevel = prevMenuLevel;
		}
	}

	/// <summary>
	/// YES keeps the drawn points in the formation and goes on to the flies screen, clearing only
	/// the markers. NO erases both the points and the markers and reopens drawing.
	/// </summary>
	public void ConfirmPath()
	{
		var formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
		GUI.Button(ConvertRect(new Rect(175f, 200f, 300f, 60f)), "Confirm this Path?", gui);
		if (GUI.Button(ConvertRect(new Rect(175f, 300f, defButtonWidth, defButtonHeight)), "YES", gui))
		{
			menuLevel = 7;
			pathVisual.RemoveAllPoints();
		}
		if (GUI.Button(ConvertRect(new Rect(350f, 300f, defButtonWidth, defButtonHeight)), "NO", gui))
		{
			menuLevel = 6;
			formation.ClearPath();
			pathVisual.RemoveAllPoints();
		}
	}

	/// <summary>
	/// A slot with no file gets a message and an OK button instead of the YES and NO choice.
	/// </summary>
	public void ConfirmLoad()
	{
		if (gameSaveLoad.FileExists(saveFile))
		{
			GUI.Button(ConvertRect(new Rect(175f, 200f, 300f, 60f)), "LOAD DATA?", gui);
			if (GUI.Button(ConvertRect(new Rect(175f, 300f, defButtonWidth, defButtonHeight)), "YES", gui))
			{
				// The current blocks are removed before the slot is read, so the edited level is
				// replaced rather than merged.
				battleList.RemoveAllBlocks();
				gameSaveLoad.LoadLevelData(saveFile);
				// Loaded paths start hidden. Menus reveal them again as blocks are opened. The earlier
				// screen is kept while its formation is in the loaded level, else the block list shows.
				battleList.ShowPaths(false);
				menuLevel = battleList.GetBlock(currBlock)?.GetSequence(currSequence)?.GetSquadron(currSquadron)?.GetFormation(currFormation) != null ? prevMenuLevel : 1;
			}
			if (GUI.Button(ConvertRect(new Rect(350f, 300f, defButtonWidth, defButtonHeight)), "NO", gui))
			{
				menuLevel = prevMenuLevel;
			}
		}
		else
		{
			GUI.Button(ConvertRect(new Rect(175f, 200f, 300f, 60f)), "No data has been saved in this slot", gui);
			if (GUI.Button(ConvertRect(new Rect(280f, 400f, defButtonWidth, defButtonHeight)), "OK", gui))
			{
				menuLevel = prevMenuLevel;
			}
		}
	}

	/// <summary>
	/// Load and Save record the current screen as the return target before opening the slot list.
	/// </summary>
	public void DoLoadButton()
	{
		if (GUI.Button(ConvertRect(new Rect(440f, 10f, 80f, defButtonHeight)), "Load", gui))
		{
			Click();
			prevMenuLevel = menuLevel;
			menuLevel = 18;
		}
	}

	public void DoSaveButton()
	{
		if (GUI.Button(ConvertRect(new Rect(540f, 10f, 80f, defButtonHeight)), "Save", gui))
		{
			Click();
			prevMenuLevel = menuLevel;
			menuLevel = 17;
		}
	}

	/// <summary>
	/// Has the same effect as Exit Editor, at a different position.
	/// </summary>
	public void DoQuitButton()
	{
		if (GUI.Button(ConvertRect(new Rect(500f, 90f, defButtonWidth, defButtonHeight)), "Quit", gui))
		{
			Click();
			prevMenuLevel = menuLevel;
			menuLevel = 21;
		}
	}

	/// <summary>
	/// Any errorCode outside 1 to 5 leaves the text empty. The button is then drawn blank.
	/// </summary>
	public void DoInvalidLevelWarning()
	{
		var warningText = string.Empty;
		switch (errorCode)
		{
			case 1:
			{
				warningText = "WARNING: No Blocks Created";
				break;
			}
			case 2:
			{
				warningText = "WARNING: A block has an undefined sequence";
				break;
			}
			case 3:
			{
				warningText = "WARNING: A sequence has an undefined squadron";
				break;
			}
			case 4:
			{
				warningText = "WARNING: A squadron has an undefined formation";
				break;
			}
			case 5:
			{
				warningText = "WARNING: A formation has no path/no flies defined";
				break;
			}
		}
		// Buttons whose result is ignored serve as text boxes throughout this class.
		GUI.Button(ConvertRect(new Rect(250f, 300f, 350f, 40f)), warningText, gui);
	}

	/// <summary>
	/// Walks every block, sequence, squadron and formation and returns true when anything is empty:
	/// no blocks, a block without sequences, a sequence without squadrons, a squadron without
	/// formations, or a formation with no points or no flies. Each problem overwrites errorCode, so
	/// the last one in walk order is reported. For example, a block with no sequences followed by a
	/// later formation without flies leaves code 5.
	/// </summary>
	public bool ValidateLevel()
	{
		invalidLevel = false;
		if (battleList.GetNumBlocks() == 0)
		{
			invalidLevel = true;
			errorCode = 1;
		}
		for (int blockIndex = 0; blockIndex < battleList.GetNumBlocks(); blockIndex++)
		{
			var block = battleList.GetBlock(blockIndex);
			if (block.GetNumSequences() == 0)
			{
				invalidLevel = true;
				errorCode = 2;
			}
			for (int seqIndex = 0; seqIndex < battleList.GetBlock(blockIndex).GetNumSequences(); seqIndex++)
			{
				var sequence = battleList.GetBlock(blockIndex).GetSequence(seqIndex);
				if (sequence.GetNumSquadrons() == 0)
				{
					invalidLevel = true;
					errorCode = 3;
				}
				for (int squadIndex = 0; squadIndex < battleList.GetBlock(blockIndex).GetSequence(seqIndex).GetNumSquadrons(); squadIndex++)
				{
					var squad = battleList.GetBlock(blockIndex).GetSequence(seqIndex).GetSquadron(squadIndex);
					if (squad.GetNumFormations() == 0)
					{
						invalidLevel = true;
						errorCode = 4;
					}
					for (int formIndex = 0; formIndex < battleList.GetBlock(blockIndex).GetSequence(seqIndex).GetSquadron(squadIndex).GetNumFormations(); formIndex++)
					{
						var formation = battleList.GetBlock(blockIndex).GetSequence(seqIndex).GetSquadron(squadIndex).GetFormation(formIndex);
						if (formation.GetNumPoints() == 0 || formation.GetNumFlies() == 0)
						{
							invalidLevel = true;
							errorCode = 5;
						}
					}
				}
			}
		}
		return invalidLevel;
	}

	/// <summary>
	/// Shows the curr indices at the right edge as plain text buttons.
	/// </summary>
	public void DoMenuLevelDisplay()
	{
		GUI.Button(ConvertRect(new Rect(850f, 10f, 100f, 20f)), "Block: " + currBlock, gui);
		GUI.Button(ConvertRect(new Rect(850f, 30f, 100f, 20f)), "Seq: " + currSequence, gui);
		GUI.Button(ConvertRect(new Rect(850f, 50f, 100f, 20f)), "Squad: " + currSquadron, gui);
		GUI.Button(ConvertRect(new Rect(850f, 70f, 100f, 20f)), "Form: " + currFormation, gui);
		GUI.Button(ConvertRect(new Rect(850f, 90f, 100f, 20f)), "Path: " + currFlightPath, gui);
		GUI.Button(ConvertRect(new Rect(850f, 110f, 100f, 20f)), "Fly: " + currFly, gui);
	}

	/// <summary>
	/// Steps one screen down. Leaving a screen first restores path visibility for the screen below:
	/// the formation screen shows all of its squadron's paths, the squadron screen shows the
	/// sequence's paths, and the sequence screen shows the block's paths.
	/// </summary>
	public void DoBackButton()
	{
		if (GUI.Button(ConvertRect(new Rect(520f, 800f, defButtonWidth, defButtonHeight)), "Back", gui))
		{
			Click();
			if (menuLevel == 5)
			{
				int numFormations = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetNumFormations();
				for (int i = 0; i < numFormations; i++)
				{
					battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).ShowDrawPath(true);
				}
			}
			if (menuLevel == 4)
			{
				battleList.ShowPaths(false);
				battleList.GetBlock(currBlock).GetSequence(currSequence).ShowPaths(true);
			}
			if (menuLevel == 3)
			{
				battleList.ShowPaths(false);
				battleList.GetBlock(currBlock).ShowPaths(true);
			}
			// Leaving the flies screen skips path drawing, going from 7 straight to 5.
			if (menuLevel == 7)
			{
				menuLevel -= 2;
			}
			else
			{
				menuLevel--;
			}
			// Reaching level 0 means editing is off, so disableTongue(false) is called as on other
			// paths out of editing.
			if (menuLevel == 0)
			{
				gameControl.disableTongue(false);
			}
		}
	}

	/// <summary>
	/// Toggles editing off and on. Turning it off saves the current screen; turning it on restores
	/// that screen, or the block list when the saved value is 0.
	/// </summary>
	public void DoEditButton()
	{
		if (GUI.Button(ConvertRect(new Rect(550f, 560f, defButtonWidth, defButtonHeight)), "EDIT", gui))
		{
			Click();
			if (menuLevel > 0)
			{
				prevMenuLevel = menuLevel;
				menuLevel = 0;
				gameControl.disableTongue(false);
			}
			else
			{
				gameControl.disableTongue(true);
				if (prevMenuLevel == 0)
				{
					menuLevel = 1;
				}
				else
				{
					menuLevel = prevMenuLevel;
				}
			}
		}
	}

	public float GetGameSpeed()
	{
		return gameSpeed;
	}

	/// <summary>
	/// Keeps the local value and the battle list's speed in step.
	/// </summary>
	public void SetGameSpeed(float _speed)
	{
		gameSpeed = _speed;
		battleList.SetGameSpeed(_speed);
	}

	/// <summary>
	/// Drawn at menuLevel 9. Each call processes the current block until it reports finished, then
	/// moves to the next, and calls finishPlaying after the last. The return value is true once
	/// playback has ended. Since it is driven from OnGUI, processing happens per GUI event, not per
	/// Update.
	/// </summary>
	public bool DoPlay()
	{
		if (GUI.Button(ConvertRect(new Rect(0f, 880f, defButtonWidth, defButtonHeight)), "STOP", gui))
		{
			// finishPlaying clears playInit, so the reset branch below still runs in the same call
			// and resets the battle list right after STOP.
			finishPlaying();
		}
		if (playingBlock < battleList.GetNumBlocks())
		{
			int activeSeq = battleList.GetBlock(playingBlock).GetActiveSequence();
			int activeSquad = battleList.GetBlock(playingBlock).GetSequence(activeSeq).GetActiveSquadron();
			GUI.Button(ConvertRect(new Rect(700f, 10f, 200f, 40f)), "Block:" + playingBlock + " Seq:" + activeSeq + " Squad:" + activeSquad, gui);
		}
		if (!playInit)
		{
			playingBlock = 0;
			playingSequence = 0;
			playingSquadron = 0;
			playInit = true;
			battleList.Reset();
		}
		// Needs at least one block, because GetBlock(playingBlock) is read here; the PLAY button
		// is only offered when blocks exist.
		if (!finishedPlaying)
		{
			if (!battleList.GetBlock(playingBlock).isFinished())
			{
				battleList.GetBlock(playingBlock).Process();
			}
			else if (playingBlock < battleList.GetNumBlocks() - 1)
			{
				playingBlock++;
			}
			else
			{
				finishPlaying();
			}
		}
		return finishedPlaying;
	}

	/// <summary>
	/// Returns to the screen recorded by the PLAY button.
	/// </summary>
	public void finishPlaying()
	{
		finishedPlaying = true;
		menuLevel = prevMenuLevel;
		playInit = false;
		gameControl.disableTongue(true);
	}

	/// <summary>
	/// Each new block is a clone of the template, placed at the origin and appended through
	/// battleList.
	/// </summary>
	public void AddBlock()
	{
		var block = (BattleBlock)UnityEngine.Object.Instantiate(tBlock, Vector3.zero, Quaternion.identity);
		battleList.AddBattleBlock(block);
	}

	/// <summary>
	/// Shows at most eight blocks, in two rows of four, each with a Delete button below. Block 5,
	/// for example, sits at x 10 + (5 - 4) * 200 = 210 in the second row. Create Block disappears
	/// once GetMaxBlocks is reached.
	/// </summary>
	public void DoBattleBlockMenu()
	{
		GUI.Label(ConvertRect(new Rect(10f, 10f, defButtonWidth, 20f)), "BattleListMenu", gui);
		if (battleList.GetNumBlocks() < battleList.GetMaxBlocks())
		{
			Click();
			if (GUI.Button(ConvertRect(new Rect(10f, 30f, defButtonWidth, defButtonHeight)), "Create Block", gui))
			{
				AddBlock();
			}
		}
		var numBlocks = battleList.GetNumBlocks();
		for (int i = 0; i < numBlocks; i++)
		{
			if (i < 4)
			{
				// Opening a block hides every path and shows only that block's paths before moving
				// to the sequence screen.
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 40 + defButtonHeight, defButtonWidth, defButtonHeight)), "Block " + i + "\n Sequences: " + battleList.GetBlock(i).GetNumSequences(), gui))
				{
					Click();
					currBlock = i;
					menuLevel = 2;
					battleList.ShowPaths(false);
					battleList.GetBlock(currBlock).ShowPaths(true);
				}
			}
			else
			{
				if (i < 8)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 4) * defButtonWidth, 260 + defButtonHeight, defButtonWidth, defButtonHeight)), "Block " + i + "\n Sequences: " + battleList.GetBlock(i).GetNumSequences(), gui))
					{
						Click();
						currBlock = i;
						menuLevel = 2;
						battleList.ShowPaths(false);
						battleList.GetBlock(currBlock).ShowPaths(true);
					}
				}
			}
		}
		// Deleting by index while the row is drawn can leave later buttons pointing at shifted
		// entries until the next GUI event rebuilds the list.
		for (int i = 0; i < numBlocks; i++)
		{
			if (i < 4)
			{
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 250f, defButtonWidth, 40f)), "Delete", gui))
				{
					Click();
					battleList.RemoveBlock(i);
				}
			}
			else
			{
				if (i < 8)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 4) * defButtonWidth, 450f, defButtonWidth, 40f)), "Delete ", gui))
					{
						Click();
						battleList.RemoveBlock(i);
					}
				}
			}
		}
	}

	public void AddSequence(int _block)
	{
		var seq = (Sequence)UnityEngine.Object.Instantiate(tSeq, Vector3.zero, Quaternion.identity);
		battleList.GetBlock(_block).AddSequence(seq);
	}

	/// <summary>
	/// Lists up to ten sequences of the current block in two rows of five. Test Block resets the
	/// block and sets testBlock, so Update processes it each frame until it finishes.
	/// </summary>
	public void DoSequenceMenu()
	{
		GUI.Label(ConvertRect(new Rect(10f, 10f, 200f, 20f)), "BattleBlockMenu", gui);
		if (battleList.GetBlock(currBlock).GetNumSequences() < battleList.GetBlock(currBlock).GetMaxSequences() && GUI.Button(ConvertRect(new Rect(10f, 30f, defButtonWidth, defButtonHeight)), "Create Sequence", gui))
		{
			Click();
			AddSequence(currBlock);
		}
		if (GUI.Button(ConvertRect(new Rect(130f, 30f, defButtonWidth, defButtonHeight)), "Test Block", gui))
		{
			Click();
			battleList.GetBlock(currBlock).Reset();
			testBlock = true;
			testSequence = false;
		}
		var numSequences = battleList.GetBlock(currBlock).GetNumSequences();
		for (int i = 0; i < numSequences; i++)
		{
			if (i < 5)
			{
				// Picking a sequence shows only that sequence's paths.
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 40 + defButtonHeight, defButtonWidth, defButtonHeight)), "Sequence " + i + "\n Squadrons: " + battleList.GetBlock(currBlock).GetSequence(i).GetNumSquadrons(), gui))
				{
					Click();
					currSequence = i;
					menuLevel = 3;
					battleList.ShowPaths(false);
					battleList.GetBlock(currBlock).GetSequence(currSequence).ShowPaths(true);
				}
			}
			else
			{
				if (i < 10)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 5) * defButtonWidth, 260 + defButtonHeight, defButtonWidth, defButtonHeight)), "Sequence " + i + "\n Squadrons: " + battleList.GetBlock(currBlock).GetSequence(i).GetNumSquadrons(), gui))
					{
						Click();
						currSequence = i;
						menuLevel = 3;
						battleList.ShowPaths(false);
						battleList.GetBlock(currBlock).GetSequence(currSequence).ShowPaths(true);
					}
				}
			}
		}
		for (int i = 0; i < numSequences; i++)
		{
			if (i < 5)
			{
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 250f, defButtonWidth, 40f)), "Delete", gui))
				{
					Click();
					battleList.GetBlock(currBlock).RemoveSequence(i);
				}
			}
			else
			{
				if (i < 10)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 5) * defButtonWidth, 450f, defButtonWidth, 40f)), "Delete ", gui))
					{
						Click();
						battleList.GetBlock(currBlock).RemoveSequence(i);
					}
				}
			}
		}
	}

	public void AddSquadron(int _block, int _seq)
	{
		var squad = (Squadron)UnityEngine.Object.Instantiate(tSquad, Vector3.zero, Quaternion.identity);
		battleList.GetBlock(_block).GetSequence(_seq).AddSquadron(squad);
	}

	/// <summary>
	/// The squadron index arrives as object and is unboxed to an int through the Boo runtime helper
	/// before the lookup.
	/// </summary>
	public void SetSquadronSpeed(int _block, int _seq, object _squad, float _speed)
	{
		battleList.GetBlock(_block).GetSequence(_seq).GetSquadron(RuntimeServices.UnboxInt32(_squad)).SetSquadronSpeed(_speed);
	}

	/// <summary>
	/// Lists up to ten squadrons of the current sequence. Test Sequence resets the sequence and
	/// sets testSequence, so Update processes it until it finishes.
	/// </summary>
	public void DoSquadronMenu()
	{
		GUI.Label(ConvertRect(new Rect(10f, 10f, 200f, 20f)), "SequenceMenu", gui);
		if (battleList.GetBlock(currBlock).GetSequence(currSequence).GetNumSquadrons() < battleList.GetBlock(currBlock).GetSequence(currSequence).GetMaxSquadrons())
		{
			Click();
			if (GUI.Button(ConvertRect(new Rect(10f, 30f, defButtonWidth, defButtonHeight)), "Create Squadron", gui))
			{
				AddSquadron(currBlock, currSequence);
			}
		}
		if (GUI.Button(ConvertRect(new Rect(130f, 30f, defButtonWidth, defButtonHeight)), "Test Sequence", gui))
		{
			Click();
			battleList.GetBlock(currBlock).GetSequence(currSequence).Reset();
			testSequence = true;
			testBlock = false;
		}
		var numSquadrons = battleList.GetBlock(currBlock).GetSequence(currSequence).GetNumSquadrons();
		for (int i = 0; i < numSquadrons; i++)
		{
			if (i < 5)
			{
				// Picking a squadron hides all paths and then shows the path of each of its
				// formations.
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 40 + defButtonHeight, defButtonWidth, 60f)), "Squadron " + i + "\n Formations: " + battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(i).GetNumFormations(), gui))
				{
					Click();
					currSquadron = i;
					menuLevel = 4;
					battleList.ShowPaths(false);
					var posIndex = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetNumFormations();
					for (int j = 0; j < posIndex; j++)
					{
						battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(j).ShowDrawPath(true);
					}
				}
			}
			else
			{
				if (i < 10)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 5) * defButtonWidth, 260 + defButtonHeight, defButtonWidth, 60f)), "Squadron " + i + "\n Formations: " + battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(i).GetNumFormations(), gui))
					{
						Click();
						currSquadron = i;
						menuLevel = 4;
						battleList.ShowPaths(false);
						int posIndex = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetNumFormations();
						for (int j = 0; j < posIndex; j++)
						{
							battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(j).ShowDrawPath(true);
						}
					}
				}
			}
		}
		for (int i = 0; i < numSquadrons; i++)
		{
			if (i < 5)
			{
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 250f, defButtonWidth, 40f)), "Delete", gui))
				{
					Click();
					battleList.GetBlock(currBlock).GetSequence(currSequence).RemoveSquadron(i);
				}
			}
			else
			{
				if (i < 10)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 5) * defButtonWidth, 450f, defButtonWidth, 40f)), "Delete ", gui))
					{
						Click();
						battleList.GetBlock(currBlock).GetSequence(currSequence).RemoveSquadron(i);
					}
				}
			}
		}
	}

	public void AddFormation(int _block, int _seq, int _squad)
	{
		var formation = (Formation)UnityEngine.Object.Instantiate(tForm, Vector3.zero, Quaternion.identity);
		battleList.GetBlock(_block).GetSequence(_seq).GetSquadron(_squad).AddFormation(formation);
	}

	/// <summary>
	/// Returns false and adds nothing when the battle list reports it is full. Where the new
	/// formation lands is decided by battleList.AddFormation.
	/// </summary>
	public bool AddFormationAuto()
	{
		var formationAdded = false;
		if (!battleList.IsFull())
		{
			battleList.AddFormation();
			formationAdded = true;
		}
		else
		{
			formationAdded = false;
		}
		return formationAdded;
	}

	public void SetFormationSpeed(int _block, int _seq, int _squad, int _form, float _speed)
	{
		battleList.GetBlock(_block).GetSequence(_seq).GetSquadron(_squad).GetFormation(_form).SetSpeed(_speed);
	}

	/// <summary>
	/// Lists up to ten formations of the current squadron with their fly count and speed. Test
	/// Squadron and the squadron speed slider, ranging 0 to 10, appear only when at least one
	/// formation exists.
	/// </summary>
	public void DoFormationMenu()
	{
		var numFormations = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetNumFormations();
		GUI.Label(ConvertRect(new Rect(10f, 10f, 150f, 20f)), "Squadron Menu", gui);
		if (battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetNumFormations() < battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetMaxFormations() && GUI.Button(ConvertRect(new Rect(10f, 30f, defButtonWidth, defButtonHeight)), "Create Formation", gui))
		{
			Click();
			AddFormation(currBlock, currSequence, currSquadron);
		}
		if (numFormations > 0)
		{
			if (GUI.Button(ConvertRect(new Rect(130f, 30f, defButtonWidth, defButtonHeight)), "Test Squadron", gui))
			{
				Click();
				// All formations are reset before any is started, so they begin processing from
				// the same state.
				for (int i = 0; i < numFormations; i++)
				{
					battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).ResetFormation();
				}
				for (int i = 0; i < numFormations; i++)
				{
					battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).SetProcess(true);
				}
			}
			var squadron = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron);
			squadron.SetSquadronSpeed(GUI.HorizontalSlider(ConvertRect(new Rect(110f, 750f, 300f, 100f)), squadron.GetSquadronSpeed(), 0f, 10f, sliderStyle, thumbStyle));
			GUI.Button(ConvertRect(new Rect(130f, 700f, 200f, 50f)), "Squad Speed = " + squadron.GetSquadronSpeed(), gui);
		}
		for (int i = 0; i < numFormations; i++)
		{
			if (i < 5)
			{
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 40 + defButtonHeight, defButtonWidth, 60f)), "Formation " + i + "\nNum Flies: " + battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).GetNumFlies() + "\nSpeed:" + battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).GetSpeed(), gui))
				{
					Click();
					currFormation = i;
					menuLevel = 5;
					// Picking a formation hides its siblings' paths and shows only its own.
					for (int j = 0; j < numFormations; j++)
					{
						battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(j).ShowDrawPath(false);
					}
					battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).ShowDrawPath(true);
				}
			}
			else
			{
				if (i < 10)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 5) * defButtonWidth, 260 + defButtonHeight, defButtonWidth, 60f)), "Formation " + i + "\nNum Flies: " + battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).GetNumFlies() + "\nSpeed:" + battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(i).GetSpeed(), gui))
					{
						Click();
						currFormation = i;
						menuLevel = 5;
						for (int j = 0; j < numFormations; j++)
						{
							battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(j).ShowDrawPath(false);
						}
						battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).ShowDrawPath(true);
					}
				}
			}
		}
		for (int i = 0; i < numFormations; i++)
		{
			if (i < 5)
			{
				if (GUI.Button(ConvertRect(new Rect(10 + i * defButtonWidth, 250f, defButtonWidth, 40f)), "Delete", gui))
				{
					Click();
					battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).RemoveFormation(i);
				}
			}
			else
			{
				if (i < 10)
				{
					if (GUI.Button(ConvertRect(new Rect(10 + (i - 5) * defButtonWidth, 450f, defButtonWidth, 40f)), "Delete ", gui))
					{
						Click();
						battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).RemoveFormation(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Screen for one formation: redraw its path, go to its flies, test it, add point delays and
	/// set its speed from 0 to 20.
	/// </summary>
	public void DoEditFormation()
	{
		GUI.Label(ConvertRect(new Rect(10f, 10f, 200f, 20f)), "EditFormationMenu", gui);
		var formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
		if (GUI.Button(ConvertRect(new Rect(10f, 30f, defButtonWidth, defButtonHeight)), "Draw Path\n(Erases Old Path)", gui))
		{
			Click();
			// The old path and its markers are cleared before entering draw mode, so new points are
			// not appended to it.
			formation.ClearPath();
			pathVisual.RemoveAllPoints();
			prevPoint = Vector3.zero;
			menuLevel = 6;
		}
		if (GUI.Button(ConvertRect(new Rect(135f, 30f, defButtonWidth, defButtonHeight)), "Edit Flies\nNumFlies:" + formation.GetNumFlies(), gui))
		{
			Click();
			menuLevel = 7;
		}
		if (GUI.Button(ConvertRect(new Rect(260f, 30f, defButtonWidth, defButtonHeight)), "TEST PATH/S", gui))
		{
			Click();
			formation.ResetFormation();
			formation.SetProcess(true);
		}
		if (formation.GetNumPoints() > 0 && GUI.Button(ConvertRect(new Rect(400f, 630f, defButtonWidth, defButtonHeight)), "Add Delay Point", gui))
		{
			prevMenuLevel = menuLevel;
			hasSelectedPoint = false;
			menuLevel = 10;
			canSelectPoint = false;
		}
		formation.SetSpeed(GUI.HorizontalSlider(ConvertRect(new Rect(90f, 620f, 300f, 100f)), formation.GetSpeed(), 0f, 20f, sliderStyle, thumbStyle));
		GUI.Button(ConvertRect(new Rect(110f, 570f, 200f, 50f)), "Formation Speed:" + formation.GetSpeed(), gui);
	}

	/// <summary>
	/// First waits for a touch outside the bottom 100 pixels (touch positions count from the screen
	/// bottom) and picks the path point closest to it. That point gets an initial 0.1 delay, and
	/// then a slider from 0 to 5 edits it. Reset All sets every point's delay to 0.
	/// </summary>
	public void DoEditPoint()
	{
		var formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
		if (!hasSelectedPoint)
		{
			if (Input.touchCount > 0)
			{
				var touch = Input.GetTouch(0);
				if (!(touch.position.y <= 100))
				{
					var touchPos = Camera.main.ScreenToWorldPoint((Vector3)touch.position);
					// z is forced to 0 so the touch lies on the same plane as the path points.
					touchPos.z = 0;
					currPoint = formation.FindClosestPoint(touchPos);
					hasSelectedPoint = true;
					formation.SetPointDelayTime(currPoint, 0.1f);
				}
			}
		}
		else
		{
			var delayTime = GUI.HorizontalSlider(ConvertRect(new Rect(10f, 550f, 300f, 100f)), formation.GetPointDelayTime(currPoint), 0f, 5f, sliderStyle, thumbStyle);
			formation.SetPointDelayTime(currPoint, delayTime);
			GUI.Button(ConvertRect(new Rect(10f, 500f, 200f, 50f)), "Point Delay Time:" + formation.GetPointDelayTime(currPoint), gui);
		}
		if (GUI.Button(ConvertRect(new Rect(500f, 560f, defButtonWidth, defButtonHeight)), "Done", gui))
		{
			menuLevel = prevMenuLevel;
		}
		if (GUI.Button(ConvertRect(new Rect(350f, 560f, defButtonWidth, defButtonHeight)), "Reset All", gui))
		{
			formation.SetAllDelayTimes(0);
		}
	}

	/// <summary>
	/// Opens point editing with a point already chosen, skipping the touch selection step.
	/// </summary>
	public void EditPoint(int _i)
	{
		prevMenuLevel = menuLevel;
		hasSelectedPoint = true;
		currPoint = _i;
		menuLevel = 10;
	}

	public void AddPoint(int _block, int _seq, int _squad, int _form, Vector3 _point, float _posDelay)
	{
		var formation = battleList.GetBlock(_block).GetSequence(_seq).GetSquadron(_squad).GetFormation(_form);
		formation.AddPoint(_point, _posDelay);
	}

	/// <summary>
	/// Left click adds a point to both the formation and the marker line, once it lies more than
	/// minDist from the previous point. Holding the right button drags the path point nearest the
	/// press, updating the same index in both lists. Enter moves to the confirm screen.
	/// </summary>
	public void NewAddPathByPoint()
	{
		var formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
		if (Input.GetMouseButtonDown(0))
		{
			var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0;
			if (!(Vector3.Distance(pos, prevPoint) <= minDist))
			{
				formation.AddPoint(pos, 0);
				pathVisual.AddPoint(pos);
				prevPoint = pos;
			}
		}
		if (Input.GetMouseButtonDown(1) == true)
		{
			var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0;
			// The nearest point is chosen once, at the press, so the drag keeps that point even
			// when the cursor passes closer to another.
			dragPointIndex = formation.FindClosestPoint(pos);
			dragPoint = true;
		}
		if (Input.GetMouseButtonUp(1) == true)
		{
			dragPoint = false;
		}
		// Checked after the button-up test, so releasing the button in the current event already
		// stops the drag.
		if (dragPoint == true)
		{
			var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 0;
			formation.UpdatePointPosition(dragPointIndex, pos);
			pathVisual.UpdatePoint(dragPointIndex, pos);
		}
		GUI.Label(new Rect(100f, 440f, 120f, 40f), "PRESS ENTER TO FINISH");
		if (Input.GetKeyDown(KeyCode.Return)) menuLevel = 22;
	}

	/// <summary>
	/// Touch version of path drawing. Points follow the finger with the same minDist rule, and
	/// lifting the finger smooths the path and opens the confirm screen.
	/// </summary>
	public void AddPath()
	{
		GUI.Button(ConvertRect(new Rect(140f, 150f, defButtonWidth * 3, defButtonHeight * 2)), "Touch and drag finger on screen to draw path, release finger to finish.", gui);
		Formation formation = null;
		if (Input.touchCount > 0)
		{
			var touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				touchStarted = true;
				touchEnded = false;
			}
			if (touch.phase == TouchPhase.Ended && touchStarted == true)
			{
				touchStarted = false;
				touchEnded = true;
				formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
				formation.SmoothPath();
				menuLevel = 22;
			}
		}
		if (touchStarted == true && !touchEnded)
		{
			var touch = Input.GetTouch(0);
			var pos = Camera.main.ScreenToWorldPoint((Vector3)touch.position);
			pos.z = 0;
			if (!(Vector3.Distance(pos, prevPoint) <= minDist))
			{
				formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
				formation.AddPoint(pos, 0);
				prevPoint = pos;
			}
		}
	}

	/// <summary>
	/// Maps a saved fly type name to the key used by Formation.AddFly; "FreezeFly" becomes
	/// "freeze", for example. A name not listed adds no fly.
	/// </summary>
	public void AddLoadedFly(int _block, int _seq, int _squad, int _form, string _flyType, float _delay)
	{
		var formation = battleList.GetBlock(_block).GetSequence(_seq).GetSquadron(_squad).GetFormation(_form);
		if (_flyType == "NormalFly")
		{
			formation.AddFly("normal", _delay);
		}
		if (_flyType == "FreezeFly")
		{
			formation.AddFly("freeze", _delay);
		}
		if (_flyType == "FastFly")
		{
			formation.AddFly("fast", _delay);
		}
		if (_flyType == "SplitFly")
		{
			formation.AddFly("split", _delay);
		}
		if (_flyType == "ShieldFly")
		{
			formation.AddFly("shield", _delay);
		}
		if (_flyType == "NormalFish")
		{
			formation.AddFly("fish", _delay);
		}
		if (_flyType == "UnderwaterFly")
		{
			formation.AddFly("water", _delay);
		}
		if (_flyType == "PowerupFly")
		{
			formation.AddFly("power", _delay);
		}
		if (_flyType == "BadFly")
		{
			formation.AddFly("bad", _delay);
		}
	}

	/// <summary>
	/// Each type button appends one fly with a start delay of 1. Up to sixteen flies are shown, in
	/// two rows of eight, each with a Delete button; a seventeenth fly onward has no button here.
	/// Picking a fly opens its delay screen and returns here through prevMenuLevel.
	/// </summary>
	public void EditFly()
	{
		var formation = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation);
		GUI.Button(ConvertRect(new Rect(10f, 10f, 200f, 60f)), "Select Fly to Add", gui);
		if (GUI.Button(ConvertRect(new Rect(10f, 100f, 100f, 60f)), "Normal", gui))
		{
			Click();
			formation.AddFly("normal", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(110f, 100f, 100f, 60f)), "Fast", gui))
		{
			Click();
			formation.AddFly("fast", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(210f, 100f, 100f, 60f)), "Freeze", gui))
		{
			Click();
			formation.AddFly("freeze", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(310f, 100f, 100f, 60f)), "Shield", gui))
		{
			Click();
			formation.AddFly("shield", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(410f, 100f, 100f, 60f)), "TimeBug", gui))
		{
			Click();
			formation.AddFly("bad", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(510f, 100f, 100f, 60f)), "Water", gui))
		{
			Click();
			formation.AddFly("water", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(610f, 100f, 100f, 60f)), "Power", gui))
		{
			Click();
			formation.AddFly("power", 1f);
		}
		if (GUI.Button(ConvertRect(new Rect(710f, 100f, 100f, 60f)), "Fish", gui))
		{
			Click();
			formation.AddFly("fish", 1f);
		}
		var flies = formation.GetFlies();
		if (flies.GetFlyCount() > 0)
		{
			GUI.Button(ConvertRect(new Rect(120f, 190f, 400f, 50f)), "Flies in this formation. Select Fly to edit start delay.", gui);
			for (int i = 0; i < flies.GetFlyCount(); i++)
			{
				if (i < 8)
				{
					if (GUI.Button(ConvertRect(new Rect(i * 80, 250f, 80f, 60f)), flies.GetFly(i).flyType + "\nDelay: " + flies.GetFly(i).startDelay, gui))
					{
						currFly = i;
						prevMenuLevel = menuLevel;
						menuLevel = 8;
					}
				}
				else
				{
					if (i < 16)
					{
						if (GUI.Button(ConvertRect(new Rect((i - 8) * 80, 400f, 80f, 60f)), flies.GetFly(i).flyType + "\nDelay: " + flies.GetFly(i).startDelay, gui))
						{
							currFly = i;
							prevMenuLevel = menuLevel;
							menuLevel = 8;
						}
					}
				}
			}
		}
		for (int i = 0; i < flies.GetFlyCount(); i++)
		{
			if (i < 8)
			{
				if (GUI.Button(ConvertRect(new Rect(i * 80, 350f, 80f, 40f)), "Delete", gui))
				{
					Click();
					formation.RemoveFly(i);
				}
			}
			else
			{
				if (i < 16)
				{
					if (GUI.Button(ConvertRect(new Rect((i - 8) * 80, 500f, 80f, 40f)), "Delete ", gui))
					{
						Click();
						formation.RemoveFly(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// The slider edits the chosen fly's start delay from 0 to 5. Its rectangle is not passed
	/// through ConvertRect, unlike the labels around it.
	/// </summary>
	public void EditFlyStartDelay()
	{
		var fly = battleList.GetBlock(currBlock).GetSequence(currSequence).GetSquadron(currSquadron).GetFormation(currFormation).GetFlies().GetFly(currFly);
		GUI.Button(ConvertRect(new Rect(200f, 200f, 200f, 40f)), " Adjust Fly Starting Delay Time ", gui);
		fly.SetStartDelay(GUI.HorizontalSlider(new Rect(180f, 250f, 300f, 100f), fly.GetStartDelay(), 0f, 5f, sliderStyle, thumbStyle));
		GUI.Button(ConvertRect(new Rect(200f, 350f, 150f, 50f)), "Start Delay = " + fly.GetStartDelay(), gui);
	}

	/// <summary>
	/// Steps the sequence or block test started from the menus, one Process call per frame, until
	/// it reports finished.
	/// </summary>
	public void Update()
	{
		if (testSequence)
		{
			if (!battleList.GetBlock(currBlock).GetSequence(currSequence).isFinished())
			{
				battleList.GetBlock(currBlock).GetSequence(currSequence).Process();
			}
			else
			{
				testSequence = false;
			}
		}
		if (testBlock)
		{
			if (!battleList.GetBlock(currBlock).isFinished())
			{
				battleList.GetBlock(currBlock).Process();
			}
			else
			{
				testBlock = false;
			}
		}
	}

	/// <summary>
	/// Layout rectangles are written for 960 by 640. On screens up to 480 wide every value is
	/// halved, so (250, 10, 150, 50) becomes (125, 5, 75, 25). Wider screens get the rectangle
	/// unchanged.
	/// </summary>
	public Rect ConvertRect(Rect _rect)
	{
		if (Screen.width > 480)
		{
		}
		else
		{
			_rect.x = _rect.x / 960 * 480;
			_rect.y = _rect.y / 640 * 320;
			_rect.width = _rect.width / 960 * 480;
			_rect.height = _rect.height / 640 * 320;
		}
		return _rect;
	}
}
