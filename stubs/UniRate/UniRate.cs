// Stand-in for the UniRate rating plug-in, which can't be had here: it counts the logged events in
// PlayerPrefs, and its prompt, with no store to open, is a line on the console.
using UnityEngine;

public class UniRate {
	static UniRate instance;

	public static UniRate Instance {
		get {
			if (instance == null) instance = new UniRate();
			return instance;
		}
	}

	public void LogEvent(bool canPromptForRating) {
		PlayerPrefs.SetInt("UniRateEventCount", PlayerPrefs.GetInt("UniRateEventCount") + 1);
		if (canPromptForRating) PromptIfNetworkAvailable();
	}

	public void PromptIfNetworkAvailable() {
		System.Console.WriteLine("UniRate: Rate this game? (no store to open here)");
	}
}
