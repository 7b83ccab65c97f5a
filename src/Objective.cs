using UnityEngine;

/// <summary>
/// One entry of the objective catalogue (ObjectivesManager.Objectives), holding what ObjectivesData
/// describes. Only an active objective that is not yet earned takes progress; the call whose progress
/// reaches TargetProgress earns it. Progress and the earned flag persist in PlayerPrefs under its name.
/// </summary>
[System.Serializable]
public class Objective {
	public string Name;
	public string Description;
	public int Difficulty;
	public int RewardPoints;
	public int StarsRewardedOnCompletion;
	public float TargetProgress = 1f;
	public float CurrentProgress;
	public bool Earned;
	public bool isActive;

	/// <summary>Returns true on the call that earns the objective.</summary>
	public bool AddProgress(float _amount) {
		return SetProgress(CurrentProgress + _amount);
	}

	/// <summary>Returns true on the call that earns the objective.</summary>
	public bool SetProgress(float _progress) {
		if (!isActive || Earned)
			return false;
		CurrentProgress = _progress;
		if (CurrentProgress >= TargetProgress) {
			CurrentProgress = TargetProgress;
			Earned = true;
			return true;
		}
		return false;
	}

	public string GetFormattedProgress() {
		return Mathf.FloorToInt(CurrentProgress) + "/" + Mathf.FloorToInt(TargetProgress);
	}

	public void LoadProgress() {
		CurrentProgress = PlayerPrefs.GetFloat("objective_" + Name + "_progress", 0f);
		Earned = PlayerPrefs.GetInt("objective_" + Name + "_earned", 0) == 1;
	}

	public void SaveProgress() {
		PlayerPrefs.SetFloat("objective_" + Name + "_progress", CurrentProgress);
		PlayerPrefs.SetInt("objective_" + Name + "_earned", Earned ? 1 : 0);
	}
}
