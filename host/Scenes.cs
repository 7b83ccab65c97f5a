// The scenes that the engine would load from the project's scene files, built in code: objects named
// as the game's scripts find them, with their components and inspector fields wired.
using UnityEngine;

namespace GameHost
{
	public static class Scenes
	{
		/// <summary>Registers the scenes by name and loads the first one, the loader.</summary>
		public static void Start()
		{
			Engine.Reset();
			System.IO.Directory.CreateDirectory(Application.persistentDataPath);
			Java.Jalsato.JalsatoService.Reset();
			Engine.Scenes["_Loader"] = BuildLoader;
			Engine.Scenes["_Game"] = BuildGame;
			Engine.BeginScene();
			BuildLoader();
			Engine.EndScene();
		}

		static GameObject Camera(float size)
		{
			GameObject cam = new GameObject("Main Camera", typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.GetComponent<Camera>().orthographicSize = size;
			return cam;
		}

		/// <summary>The loading screen: LevelLoadManager with its LoadingDots, three dots.</summary>
		public static void BuildLoader()
		{
			Camera(30);
			GameObject dotsObject = new GameObject("LoadingDots");
			LoadingDots dots = dotsObject.AddComponent<LoadingDots>();
			dots.dots = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				dots.dots[i] = new GameObject("Dot" + (i + 1), typeof(Renderer));
				dots.dots[i].transform.parent = dotsObject.transform;
			}
			LevelLoadManager loader = new GameObject("LevelLoadManager").AddComponent<LevelLoadManager>();
			loader.loadingDots = dots;
		}

		/// <summary>The game scene.</summary>
		public static void BuildGame()
		{
			GameScene.Build();
		}
	}
}
