/*
 * Opens a share dialog on Android by calling a static Java method; on any other platform it only
 * logs and returns.
 */
using UnityEngine;

[System.Serializable]
public class AndroidShareDialog : MonoBehaviour
{
	public virtual void AndroidShare()
	{
		if (Application.platform != RuntimePlatform.Android) {
			Debug.Log("AndroidShare Called, but we're not on android, so returning");
			return;
		}
		using (AndroidJavaClass jc = new AndroidJavaClass("com.coconutislandstudio.UnityIntents.OpenShareDialog"))
			jc.CallStatic("openShare");
	}
}
