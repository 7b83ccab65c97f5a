/*
 * Holds a GUIStyle and a button size. When the object wakes, it picks fontBig for screens 480 wide
 * or narrower and fontMax for wider ones.
 */
using UnityEngine;

[System.Serializable]
public class EditorButtonControl : MonoBehaviour
{
	public int xPos;
	public int yPos;
	public int width;
	public int height;
	public GameControl gameControl;
	public GUIStyle gui;
	public Font fontBig;
	public Font fontMax;
	
	public EditorButtonControl()
	{
		width = 256;
		height = 64;
	}
	
	public virtual void Awake()
	{
		if (Screen.width <= 480) {
			gui.font = fontBig;
		} else {
			gui.font = fontMax;
		}
	}
	
	public virtual void Update()
	{
	}
	
	/// <summary>
	/// Rects are laid out for 960x640, and halved on screens 480 wide or narrower.
	/// </summary>
	public virtual Rect ConvertRect(Rect _rect)
	{
		if (Screen.width > 480) {
		} else {
			// For example, a 256x64 button at (200, 100) becomes 128x32 at (100, 50), and wider
			// screens get the rect back unchanged.
			_rect.x = (_rect.x / 960) * 480;
			_rect.y = (_rect.y / 640) * 320;
			_rect.width = (_rect.width / 960) * 480;
			_rect.height = (_rect.height / 640) * 320;
		}
		return _rect;
	}
}
