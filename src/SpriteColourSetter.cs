//this script sets the colour of the fonts when you create them
//it allows you do instantiate and copy them in the text editor and this script tidys them up
//useful for motnh texts, which share a look each month, but different months have different colours


using UnityEngine;

[System.Serializable]
public class SpriteColourSetter : MonoBehaviour {

	public bool changeFonts;
	public Color fontColourTop;
	public Color fontColourBottom;
	
	public bool changeSprites;
	
	public bool align;
	public GameObject baseObject;	//as in things need to be y offset from...
	public float titleSpacing = 3.0f;
	public float offSet = 2.0f;
	
	public bool scaleFont;
	public float width = 0.03f;
	public float height = 0.02f;
	
	// Use this for initialization
	public void Start () {
		if( changeFonts == true )
			ChangeFonts();
		
		if( align )
			Align();
		if( scaleFont )
			ScaleFont();
		
	}
	
	/// <summary>
	/// Gives every exSpriteFont under this object the same fixed scale, overwriting what each one
	/// had.
	/// </summary>
	public void ScaleFont()
	{
		Component[] components;
		components = GetComponentsInChildren(typeof(exSpriteFont) );
		foreach(exSpriteFont component in components)
		{
			Vector2 scale = component.scale;
			scale.x = width;
			scale.y = height;
			component.scale = scale;
		}
		
	}
	
	//set font top and bottom colours
	public void ChangeFonts()
	{
		Component[] components;
		components = GetComponentsInChildren(typeof(exSpriteFont) );
		foreach(exSpriteFont component in components)
		{
			component.topColor = fontColourTop;
			component.botColor = fontColourBottom;
		}	
	}
	
	/// <summary>
	/// Stacks sprites first, then fonts, upward from baseObject, starting titleSpacing above it;
	/// baseObject itself is never moved.
	/// </summary>
	public void Align()
	{
		Component[] components;
		components = GetComponentsInChildren(typeof(exSprite));
		
		Component[] otherComponents;
		otherComponents = GetComponentsInChildren(typeof(exSpriteFont));
		
		Vector3 pos = baseObject.transform.position;
		Vector3 nextPos = pos;
		float currentOffset = offSet;
		
		if( scaleFont )
		{
			// Font spacing scales with font height against a reference of 0.03, e.g. height 0.02
			// with offSet 2 gives 1.33.
			currentOffset *= height/0.03f;	//scale it versus the font...	
		}
		
		nextPos.y += titleSpacing;
		
		foreach(exSprite component in components)
		{
			if( component.gameObject != baseObject )
			{
				component.transform.position = nextPos;
				// Sprites step by the unscaled offSet; only fonts use currentOffset.
				nextPos.y += offSet;	// increment to the next one...
			}
		}//for
			
		foreach(exSpriteFont component in otherComponents)
		{
			if( component.gameObject != baseObject )
			{
				component.transform.position = nextPos;
				nextPos.y += currentOffset;	// increment to the next one...
			}
		}//for
		
		
		// Clears the flag so the layout is applied once.
		align = false;
	}
}
