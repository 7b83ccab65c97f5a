/*
 * Declares a dialog contract: showing with opened and closed callbacks, and dismissing.
 */
namespace Jalsato {
	public interface Dialog {
		void Show(System.Action<string> onOpened, System.Action<string> onClosed);
		void Dismiss();
	}
}
