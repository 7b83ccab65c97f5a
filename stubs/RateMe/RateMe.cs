// Stand-in for the RateMe plugin: the native "rate this app" dialog. It records the prompt it was asked to
// show; the host answers it (rate, remind, cancel), which raises the matching RateMeListener event.
using System;

public static class RateMeListener
{
	public static event Action OnRateClickedEvent, OnRemindMeClickedEvent, OnCancelClickedEvent;

	/// <summary>Drops the handlers: a new run of the game subscribes its own.</summary>
	internal static void Reset() { OnRateClickedEvent = OnRemindMeClickedEvent = OnCancelClickedEvent = null; }

	internal static void Raise(string answer)
	{
		Action handler = answer == "rate" ? OnRateClickedEvent : answer == "remind" ? OnRemindMeClickedEvent : OnCancelClickedEvent;
		if (handler != null) handler();
	}
}

public static class RateMe
{
	/// <summary>The dialog on screen: app id, title, message and the three button labels; null when none.</summary>
	public static string[] Prompt { get; private set; }
	public static TimeSpan RemindMeDelay { get; private set; }

	public static void setRemindMeDelay(TimeSpan delay) { RemindMeDelay = delay; }
	public static void askToRate(string appId, string title, string message, string rateLabel, string remindLabel, string cancelLabel)
	{
		Prompt = new[] { appId, title, message, rateLabel, remindLabel, cancelLabel };
	}

	/// <summary>The player answers the dialog on screen with "rate", "remind" or "cancel".</summary>
	public static bool Answer(string answer)
	{
		if (Prompt == null) return false;
		Prompt = null;
		RateMeListener.Raise(answer);
		return true;
	}
}
