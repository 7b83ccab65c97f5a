/*
 * Start loads each entry's progress and earned flag from PlayerPrefs. SetProgressToAchievement
 * changes them in memory, and SaveProgress writes every entry back and flushes PlayerPrefs.
 * Entries are found by Name, so two entries with the same name share their keys and only the first
 * of them is updated. OnGUI draws the same entries each frame while showAchievements is set.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// ObjectivesManager's sibling for achievements: named achievements whose progress persists in
/// PlayerPrefs. Progress is ignored in tutorial mode; reaching an achievement's target earns it once,
/// with the objective sound and the displayAchievement drop-down. ShowAchievements lists them on screen
/// until HideAchievements.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    [System.Serializable]
    public class Entry
    {
        /// <summary>
        /// Part of both PlayerPrefs keys, "achievement_"+Name+"_progress" and "_earned", and the
        /// value SetProgressToAchievement matches.
        /// </summary>
        public string Name;
        public float TargetProgress = 1f;
        public float CurrentProgress;
        public bool Earned;
    }

    public Entry[] Achievements;
    public GameObject displayAchievement;
    public bool showAchievements;
    public bool tutorialMode;

    void Start()
    {
        LoadProgress();
    }

    public void LoadProgress()
    {
        foreach (Entry achievement in Achievements)
        {
            achievement.CurrentProgress = PlayerPrefs.GetFloat("achievement_" + achievement.Name + "_progress", 0f);
            // Earned is stored as 1 or 0; an entry with no saved keys starts at progress 0 and not
            // earned.
            achievement.Earned = PlayerPrefs.GetInt("achievement_" + achievement.Name + "_earned", 0) == 1;
        }
    }

    public void SaveProgress()
    {
        foreach (Entry achievement in Achievements)
        {
            PlayerPrefs.SetFloat("achievement_" + achievement.Name + "_progress", achievement.CurrentProgress);
            PlayerPrefs.SetInt("achievement_" + achievement.Name + "_earned", achievement.Earned ? 1 : 0);
        }
        PlayerPrefs.Save();
    }

    public void SetTutorialMode(bool _mode)
    {
        tutorialMode = _mode;
    }

    public void ShowAchievements()
    {
        showAchievements = true;
    }

    /// <summary>While shown, lists each achievement with its progress and whether it is earned.</summary>
    void OnGUI()
    {
        if (!showAchievements)
            return;
        for (int i = 0; i < Achievements.Length; i++)
        {
            Entry achievement = Achievements[i];
            // Rows are 300 px wide, centred, 40 px apart from y 100: the third entry sits at y
            // 180.
            GUI.Label(new Rect(Screen.width / 2 - 150, 100 + 40 * i, 300, 40), achievement.Name + " " + achievement.CurrentProgress + "/" + achievement.TargetProgress + (achievement.Earned ? " earned" : ""));
        }
    }

    public void HideAchievements()
    {
        showAchievements = false;
    }

    /// <summary>
    /// The value replaces progress rather than adding to it, and nothing is saved here;
    /// SaveProgress must follow for it to persist.
    /// </summary>
    public void SetProgressToAchievement(string achievementName, float newProgress)
    {
        if (tutorialMode)
            return;
        Entry achievement = Achievements.FirstOrDefault(a => a.Name == achievementName);
        if (achievement == null)
        {
            Debug.Log("AchievementManager::SetProgressToAchievement() - Trying to add progress to an achievement that doesn't exist: " + achievementName);
            return;
        }
        // Earned entries ignore further progress, so the sound and the copy of displayAchievement
        // come only once.
        if (achievement.Earned)
            return;
        achievement.CurrentProgress = newProgress;
        if (achievement.CurrentProgress >= achievement.TargetProgress)
        {
            achievement.Earned = true;
            GameObject.Find("__AudioManager").SendMessage("PlayObjectiveEarned");
            Instantiate(displayAchievement);
        }
    }
}
