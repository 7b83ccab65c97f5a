// The scenes that the engine would load from the project's scene files, built in code: objects named
// as the game's scripts find them, with their components and inspector fields wired.
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
	public static class Scenes
	{
		/// <summary>Registers the game scene by name and loads the first one, the loader.</summary>
		public static void Start()
		{
			Engine.Reset();
			System.IO.Directory.CreateDirectory(Application.persistentDataPath);
			Java.Jalsato.JalsatoService.Reset();
			Engine.Scenes["_Game"] = GameScene.Build;
			Engine.BeginScene();
			BuildLoader();
			Engine.EndScene();
		}

		/// <summary>Ends the app as the engine does when it closes: OnApplicationQuit to every object, then the PlayerPrefs save.</summary>
		public static void Close()
		{
			if (!Application.quitRequested) Engine.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>The loading screen: LevelLoadManager with its LoadingDots, three dots.</summary>
		static void BuildLoader()
		{
			GameObject cam = Obj("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera));
			cam.tag = "MainCamera";
			cam.GetComponent<Camera>().orthographicSize = 30;
			LoadingDots dots = Add<LoadingDots>("LoadingDots");
			dots.dots = new GameObject[3];
			for (int i = 0; i < 3; i++) dots.dots[i] = Obj("Dot" + (i + 1), dots.transform, typeof(Renderer));
			Add<LevelLoadManager>("LevelLoadManager").loadingDots = dots;
		}
	}
}
