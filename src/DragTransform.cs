/*
 * Tints the object with mouseOverColor while the pointer is over it and lets the left button drag
 * it at its current depth.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DragTransform : MonoBehaviour
{
	public Color mouseOverColor;
	Color originalColor;
    
	public DragTransform()
	{
		mouseOverColor = Color.blue;
	}
	
	public virtual void Start()
	{
		originalColor = this.renderer.sharedMaterial.color;
	}
	
	public virtual void OnMouseEnter()
	{
		this.renderer.material.color = mouseOverColor;
	}
	
	public virtual void OnMouseExit()
	{
		this.renderer.material.color = originalColor;
	}
	
	/// <summary>
	/// As a coroutine this runs once per frame until the left button is released.
	/// </summary>
	public virtual IEnumerator OnMouseDown()
	{
		Vector3 screenSpace = Camera.main.WorldToScreenPoint(this.transform.position);
		// Keeps the world offset between the object and the cursor, so the object does not jump to
		// centre on the cursor.
		Vector3 offset = this.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
		while (Input.GetMouseButton(0)) {
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			this.transform.position = curPosition;
			yield return null;
		}
	}
}
