/*
 * Drives the level editor through its own GUI labels and checks the editor's data after each step.
 * Open starts the game in whatever folder Application.persistentDataPath names and reaches the
 * editor from the options. Each test therefore sets a fresh folder first, and a second Open in the
 * same test sees that test's saves. DrawPath adds one path point per click, then Return and YES
 * store the path.
 */
using GameHost;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EditorTests
	{
		/// <summary>
		/// A press that returns false fails with its label as the message, showing which step of a
		/// chain stopped.
		/// </summary>
		static void Gui(params string[] labels)
		{
			foreach (string label in labels) Assert.True(Player.Gui(label), label);
		}

		static LevelEditor Open()
		{
			GameControl gc = Play.Start(Application.persistentDataPath);
			Assert.True(Player.Press("ShowOptionsButton"));
			Assert.True(Player.Press("LevelEditButton"));
			Assert.Equal("editor", gc.getState());
			Engine.Step();
			return gc.levelEditor;
		}

		static void DrawPath(LevelEditor editor, params Vector3[] points)
		{
			foreach (Vector3 p in points) Player.Click(p);
			// Each click must add exactly one point before the path is confirmed, and once YES
			// stores the path the drawn line is emptied.
			Assert.Equal(points.Length, editor.pathVisual.GetNumPoints());
			Player.Key(KeyCode.Return);
			Assert.Equal(22, editor.menuLevel);
			Gui("YES");
			Assert.Equal(0, editor.pathVisual.GetNumPoints());
		}

		[Fact]
		public void G19_QuickModeFormationIsDrawnPlayedSavedAndLoadedBack()
		{
			Application.persistentDataPath = Play.NewFolder();
			LevelEditor editor = Open();
			Gui("Add New Formation");
			Assert.Equal(6, editor.menuLevel);
			Formation formation = editor.battleList.GetBlock(editor.currBlock).GetSequence(editor.currSequence).GetSquadron(editor.currSquadron).GetFormation(editor.currFormation);
			DrawPath(editor, new Vector3(-40, 10, 0), new Vector3(0, 15, 0), new Vector3(40, 5, 0));
			Assert.Equal(new Vector3(0, 15, 0), formation.GetPath().GetPoint(1));
			Gui("Normal", "Fast");
			// The formation speed is the first slider.
			Assert.True(Player.Slide(1, 5));
			Assert.Equal(5, formation.GetSpeed());
			Gui("PLAY");
			Assert.Equal(9, editor.menuLevel);
			Assert.True(Play.Until(() => Play.Gc.levelEditor.battleList.NumAllFliesOnScreen() > 0, 15));
			Gui("STOP", "Save", "Slot 1", "YES");
			// The count is taken after saving so that the reloaded squadron is found at the last
			// index: with 3 squadrons saved, it is index 2.
			int squadrons = editor.battleList.GetBlock(0).GetSequence(0).GetNumSquadrons();
			Gui("Exit Editor", "YES");
			Assert.Equal("mainmenu", Play.Gc.getState());

			editor = Open();
			// A fresh editor holds 2 squadrons here, so only the load can bring back the saved
			// count.
			Assert.Equal(2, editor.battleList.GetBlock(0).GetSequence(0).GetNumSquadrons());
			Gui("Load", "Slot 1", "YES");
			Squadron added = editor.battleList.GetBlock(0).GetSequence(0).GetSquadron(squadrons - 1);
			Assert.Equal(squadrons, editor.battleList.GetBlock(0).GetSequence(0).GetNumSquadrons());
			Assert.Equal(new Vector3(0, 15, 0), added.GetFormation(0).GetPath().GetPoint(1));
			// The type picked with "Fast" is expected on the fly at index 1 after the reload.
			Assert.Equal("FastFly", added.GetFormation(0).GetFlies().GetFly(1).flyType);
			Assert.Equal(5, added.GetFormation(0).GetSpeed());
			Assert.Empty(Play.Errors());
		}

		[Fact]
		public void G19_NormalModeBuildsBlockSequenceSquadronAndFormation()
		{
			Application.persistentDataPath = Play.NewFolder();
			LevelEditor editor = Open();
			Gui("Mode: QUICK");
			Assert.Equal(EditMode.Normal, editor.editorMode);
			// This save holds no block 1, and the load at the end relies on that.
			Gui("Save", "Slot 1", "YES");
			Gui("Create Block", "Block 1", "Create Sequence", "Sequence 0", "Create Squadron", "Squadron 0", "Create Formation", "Formation 0", "Draw Path");
			DrawPath(editor, new Vector3(40, 20, 0), new Vector3(-40, 20, 0));
			// "Shield" sets fly 0 to ShieldFly, and the five Backs climb to the block list at menu
			// level 1.
			Gui("Shield", "Back", "Back", "Back", "Back", "Back");
			Assert.Equal(1, editor.menuLevel);
			BattleBlock block = editor.battleList.GetBlock(1);
			Assert.Equal(new Vector3(-40, 20, 0), block.GetSequence(0).GetSquadron(0).GetFormation(0).GetPath().GetPoint(1));
			Assert.Equal("ShieldFly", block.GetSequence(0).GetSquadron(0).GetFormation(0).GetFlies().GetFly(0).flyType);
			// The delay screen returns to the formation screen it was opened from.
			Gui("Block 1", "Sequence 0", "Squadron 0", "Formation 0", "Add Delay Point", "Done");
			Assert.Equal(5, editor.menuLevel);
			// Loading a level without block 1 returns to the block list.
			Gui("Load", "Slot 1", "YES");
			Assert.Equal(1, editor.menuLevel);
			Assert.Equal(1, editor.battleList.GetNumBlocks());
			Gui("Exit Editor", "YES");
			Assert.Equal("mainmenu", Play.Gc.getState());
			Assert.Empty(Play.Errors());
		}
	}
}
