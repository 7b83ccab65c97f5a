/*
 * Keeps the orthographic view normalScreenWidth units wide: at 1080x1920, size = 40/1080*1920/2 ≈
 * 35.6.
 */
using UnityEngine;

[System.Serializable]
public class CameraSizeAdjust : MonoBehaviour
{
	public float normalScreenWidth;
	
	public CameraSizeAdjust()
	{
		normalScreenWidth = 40;
	}
	
	public virtual void Awake()
	{
		this.camera.orthographicSize = normalScreenWidth / Screen.width * Screen.height / 2F;
	}
}
