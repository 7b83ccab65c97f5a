// Stand-in for the ex2D sprite plugin: sprites, sprite fonts, sprite animations and atlases as
// components and assets that hold their data (colour, scale, text, current atlas element); nothing is drawn.
using UnityEngine;

public class exAtlas : Object { }

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 scale = new Vector2(1, 1);
	public exAtlas atlas;
	public int index;

	public void SetSprite(exAtlas newAtlas, int newIndex, bool useTextureOffset)
	{
		atlas = newAtlas;
		index = newIndex;
	}
}

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
	public Color topColor = Color.white, botColor = Color.white, outlineColor = Color.black;
	public Vector2 scale = new Vector2(1, 1);
}

public class exSpriteAnimation : MonoBehaviour
{
	public string playing;
	public int frame;
	public bool paused;

	public void Play(string clipName) { playing = clipName; frame = 0; paused = false; }
	public void Pause() { paused = true; }
	public void SetFrame(string clipName, int newFrame) { playing = clipName; frame = newFrame; }
}
