// Stand-in for the EZ GUI menu plugin: panels that are brought in (shown) and dismissed (hidden), the
// UIManager whose blockInput stops every button, the scroll list type, and the button that a scene's
// menu holds: pressing it calls a method by name on its target script.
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
	public string text = "";

	/// <summary>The player presses the button: the method runs unless the button is hidden or UIManager blocks input.</summary>
	public bool Press()
	{
		UIManager manager = UIManager.instance;
		if (!gameObject.activeInHierarchy || manager != null && manager.blockInput || scriptWithMethodToInvoke == null) return false;
		return Engine.Deliver(scriptWithMethodToInvoke, methodToInvoke, null, false);
	}
}
