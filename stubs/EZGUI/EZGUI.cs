// Stand-in for the EZ GUI menu plugin: panels that are brought in (shown) and dismissed (hidden), the
// UIManager whose blockInput stops every button, the scroll list type, and the button that a scene's
// menu holds: pressing it, while it is on screen, calls a method by name on its target script.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public bool blockInput;
	public static UIManager instance { get { return FindObjectOfType<UIManager>(); } }
}

public class UIPanel : MonoBehaviour
{
	public bool shown;
	public void BringIn() { shown = true; gameObject.SetActive(true); }
	public void Dismiss() { shown = false; gameObject.SetActive(false); }
}

public class UIScrollList : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	/// <summary>Passed to the method when set.</summary>
	public string methodArgument;

	/// <summary>Whether the button is active and inside the main camera's view.</summary>
	public bool OnScreen
	{
		get
		{
			if (!gameObject.activeInHierarchy) return false;
			Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}
	}

	/// <summary>The player presses the button: the method runs unless the button is off screen or UIManager blocks input.</summary>
	public bool Press()
	{
		UIManager manager = UIManager.instance;
		if (!OnScreen || manager != null && manager.blockInput || scriptWithMethodToInvoke == null) return false;
		return Engine.Deliver(scriptWithMethodToInvoke, methodToInvoke, methodArgument);
	}
}
