// Stand-in for the banner-ad service component that GameControl.adBanner holds: it only keeps whether the
// banner is shown.
using UnityEngine;

public class MrFrogAdMob : MonoBehaviour
{
	public bool shown;
	public void Show() { shown = true; }
	public void Hide() { shown = false; }
}
