/*
 * Tracks a pool of objectives and keeps three active slots as indices into Objectives. It persists
 * those indices, the level and each objective's progress through PlayerPrefs, and drives the three
 * on-screen objective panels. Start must create the slot array and load progress before
 * InitActiveObjectives, since the loaded slots decide which objectives are flagged active.
 * Progress arrives by name through Add or SetProgressToObjective; a newly earned objective plays a
 * sound, drops a banner, shows a flower for its slot and marks state for saving on pause or quit.
 * ProcessCompletedObjectives then rewards stars for earned slots, and CheckForCompletedObjectives
 * refills them with fresh draws before asking GameControl for the game-over menu.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ObjectivesManager : MonoBehaviour
{
    public Objective[] Objectives;
    public AudioClip EarnedSound;
    public GUIStyle GUIStyleObjectiveEarned;
    public GUIStyle GUIStyleObjectiveNotEarned;
    public bool showObjectives;
    public GameObject displayObjective;
    public UIScrollList ezguiList;
    public int objectivesLevel;
    public bool tutorialMode;
    /// <summary>
    /// Three slots of indices into Objectives; -1 is the PlayerPrefs default when nothing was
    /// saved.
    /// </summary>
    public int[] activeObjectives;

    private Vector2 objectiveScrollviewLocation = Vector2.zero;
    private int currentRewardPoints;
    private int potentialRewardPoints;
    /// <summary>
    /// Set whenever progress or slots change and cleared by SaveProgress, so pause and quit write
    /// only when something changed.
    /// </summary>
    private bool saveRequired;
    /// <summary>
    /// Threshold for wrapping descriptions: a line breaks at the first space at or after this many
    /// characters since the last break.
    /// </summary>
    public int numCharsPerLine = 14;

    // Use this for initialization
    void Start()
    {
        // The array must exist before LoadProgress writes into it; it replaces any inspector
        // value.
        activeObjectives = new int[3];

        // Load the achievement progress from last time.
        LoadProgress();

        // ensure our achivements are set up properly.
        ValidateObjectives();

        // initialize the reward points.			
        UpdateRewardPointTotals();

        // set up the achievements manager.
        InitActiveObjectives();
    }

    /// <summary>
    /// If the first slot reads -1, nothing was saved yet, so RestartAllObjectives clears every
    /// objective and draws three fresh slots; each objective still loads its own saved progress
    /// after that.
    /// </summary>
    public void LoadProgress() {
        activeObjectives[0] = PlayerPrefs.GetInt("objectives_activeOne", -1);
        activeObjectives[1] = PlayerPrefs.GetInt("objectives_activeTwo", -1);
        activeObjectives[2] = PlayerPrefs.GetInt("objectives_activeThree", -1);
        if( activeObjectives[0] == -1) {
            RestartAllObjectives();
        }
        objectivesLevel = PlayerPrefs.GetInt("objectives_Current_Level", 0);
        foreach (Objective objective in Objectives)
            objective.LoadProgress();
    }

    public void SaveProgress()
    {
        PlayerPrefs.SetInt("objectives_activeOne", activeObjectives[0]);
        PlayerPrefs.SetInt("objectives_activeTwo", activeObjectives[1]);
        PlayerPrefs.SetInt("objectives_activeThree", activeObjectives[2]);
        PlayerPrefs.SetInt("objectives_Current_Level", objectivesLevel);
        foreach (Objective objective in Objectives)
            objective.SaveProgress();

        // Flushes the values set above so they survive the application being killed while paused.
        PlayerPrefs.Save();

        saveRequired = false;
    }

    /// <summary>
    /// Unity calls this on pause and resume; it saves only when saveRequired is set.
    /// </summary>
    public void OnApplicationPause()
    {

        if (saveRequired) {
            SaveProgress();
        }

    }

    public void OnApplicationQuit()
    {
        // if progress has been updated save it.        
        if (saveRequired) {
            SaveProgress();
        }
    }

    public void SetTutorialMode(bool _mode) {
        tutorialMode = _mode;
    }

    /// <summary>
    /// Clears and redraws every objective, refreshes the panels and sends reset messages to the
    /// named board objects found in the scene.
    /// </summary>
    public void DebugResetObjectives() {
        RestartAllObjectives();
        CheckForCompletedObjectives();
        ShowObjectives();
        GameObject.Find("_NextRankBoard").SendMessage("DestroyFlowers");
        GameObject.Find("_NextRankBoard").SendMessage("Reset");
        GameObject.Find("_Objectives_Container").SendMessage("Reset");
    }

    // Runs each achievement against their own self validation.. just to ensure that
    // everything works is valid.
    void ValidateObjectives()
    {
        // Duplicates are only logged, not removed; GetObjectiveByName returns the first match, so
        // a later duplicate never receives progress by name.
        ArrayList nameList = new ArrayList();

        foreach (Objective objective in Objectives)
        {
            if (nameList.Contains(objective.Name))
            {
                Debug.LogError("ObjectiveManager::ValidateObjectives() - Duplicate objective names! " + objective.Name + " found more than once!");
            }

            nameList.Add(objective.Name);
        }


    }

    /// <summary>
    /// After this, isActive is true exactly for objectives held in a non-negative slot, which is
    /// what GetNextObjective uses to avoid drawing the same objective twice.
    /// </summary>
    public void InitActiveObjectives() {
        // get rid of any currently loaded objectives
        for (int j = 0; j < Objectives.Length ; j++) {
            Objectives[j].isActive = false;
        }

        for (int h = 0; h < 3; h++) {
            if (activeObjectives[h] >= 0) {
                Objectives[activeObjectives[h]].isActive = true;
            }
        }
        
    }

    /// <summary>
    /// Sets progress to zero for the three slotted objectives only.
    /// </summary>
    public void ResetActiveObjectives() {
        for (int i = 0; i < 3; i++) {
            Objectives[activeObjectives[i]].SetProgress(0f);
            
        }
    }

    public bool IsObjectivesLevelComplete() {
        return false;
    }

    // cycle through the current active objectives and see if one is complete
    public IEnumerator CheckForCompletedObjectives() {
        for (int h = 0; h < 3; h++) {
            if (Objectives[activeObjectives[h]].Earned) {
                // The new index is stored before the animation, so TransitionObjective writes the
                // replacement's description when the panel returns.
                activeObjectives[h] = LoadNextObjective();
                saveRequired = true;
                StartCoroutine(TransitionObjective(h));

                yield return new WaitForSeconds(2f);
            }
        }

        yield return new WaitForSeconds(1f);

        GameObject.Find("GameControl").SendMessage("HideObjectivesAtEndGame");
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("GameControl").SendMessage("ShowGameOverMenu");
    }

    /// <summary>
    /// Moves the slot's panel off screen, waits 0.6 s while it is away, rewrites its text from the
    /// slot, plays a sound and tweens it back to the same local x used for every panel. Indices
    /// other than 0 to 2 do nothing.
    /// </summary>
    public IEnumerator TransitionObjective(int _index) {
        switch (_index) {
            case 0:
                GameObject panel1 = GameObject.Find("_ObjectiveBackground_1");
                panel1.SendMessage("MoveOffScreen");
                yield return new WaitForSeconds(0.6f);
                UpdateObj(panel1.GetComponentInChildren<exSpriteFont>(), 0);
                GameObject.Find("__AudioManager").SendMessage("PlayFXObjectiveFly");
                iTween.MoveTo(panel1, iTween.Hash("x", -0.120697, "islocal", true));
                break;
            case 1:
                GameObject panel2 = GameObject.Find("_ObjectiveBackground_2");
                panel2.SendMessage("MoveOffScreen");
                yield return new WaitForSeconds(0.6f);
                UpdateObj(panel2.GetComponentInChildren<exSpriteFont>(), 1);
                GameObject.Find("__AudioManager").SendMessage("PlayFXObjectiveFly");
                iTween.MoveTo(panel2, iTween.Hash("x", -0.120697, "islocal", true));
                break;
            case 2:
                GameObject panel3 = GameObject.Find("_ObjectiveBackground_3");
                panel3.SendMessage("MoveOffScreen");
                yield return new WaitForSeconds(0.6f);
                UpdateObj(panel3.GetComponentInChildren<exSpriteFont>(), 2);
                GameObject.Find("__AudioManager").SendMessage("PlayFXObjectiveFly");
                iTween.MoveTo(panel3, iTween.Hash("x", -0.120697, "islocal", true));
                break;
        }
    }

    /// <summary>
    /// Tries levels 1 to 4 in order and returns the first random pick. When all are exhausted, the
    /// last element of Objectives is the fallback, so that element must exist. Example: no level 1
    /// left and two level 2 eligible gives one of those two.
    /// </summary>
    private int LoadNextObjective() {
        int objectiveChoice = 0;

        // look for an incomplete level 1 challenge
        objectiveChoice = GetNextObjective(1);

        // look for an incomplete level 2 challenge
        if( objectiveChoice == -1) {
            objectiveChoice = GetNextObjective(2);
        }
        // look for an incomplete level 3 challenge
        if (objectiveChoice == -1) {
            objectiveChoice = GetNextObjective(3);
        }
        // look for an incomplete level 4 challenge
        if (objectiveChoice == -1) {
            objectiveChoice = GetNextObjective(4);
        }
        // if not resort to the default end of game mission
        if( objectiveChoice == -1) {
            objectiveChoice = Objectives.Length -1;
        }

        return objectiveChoice;
    }

    /// <summary>
    /// Packs the indices of objectives at this difficulty that are neither earned nor active into
    /// the front of a scratch array, then picks one uniformly. Example: eligible indices 4, 7 and 9
    /// give index 3; Random.Range(0, 3) excludes its upper bound, so it returns 0, 1 or 2 and maps
    /// to 4, 7 or 9.
    /// </summary>
    private int GetNextObjective(int _level) {
        int[] eligibility = new int[Objectives.Length];
        int index = 0;
        for (int i = 0; i < Objectives.Length; i++) {
            if (Objectives[i].Difficulty == _level && !Objectives[i].Earned && !Objectives[i].isActive) {
                eligibility[index] = i;
                index++;
            }
        }

        int val = 0;
        if (index > 0) {
            val = eligibility[Random.Range(0, index)];
            // Marking the pick active keeps the next draw from choosing it again.
            Objectives[val].isActive = true;
            eligibility = null;
            return val;
        }
        return -1;
    }

    /// <summary>
    /// Every isActive ends false, so the three draws below use the whole level 1 pool. Each draw
    /// marks its pick active, so the slots differ as long as at least three level 1 objectives
    /// exist; otherwise the draws go on to the harder levels, as in play, and no slot is left empty.
    /// </summary>
    private void RestartAllObjectives() {
        foreach (Objective objective in Objectives)
        {
            objective.Earned = false;
            // The flag is raised only around SetProgress and then lowered, so the draws below see
            // every objective as available.
            objective.isActive = true;
            objective.SetProgress(0f);
            objective.isActive = false;
        }

        activeObjectives[0] = LoadNextObjective();
        activeObjectives[1] = LoadNextObjective();
        activeObjectives[2] = LoadNextObjective();
    }

    // returns the objective that matches the passed-in name
    private Objective GetObjectiveByName(string objectiveName)
    {
        // Exact, case-sensitive match; returns null when no name matches, and both progress
        // methods log and return on null.
        return Objectives.FirstOrDefault(objective => objective.Name == objectiveName);
    }

    // updates the values for the current and potential reward points
    private void UpdateRewardPointTotals()
    {
        currentRewardPoints = 0;
        potentialRewardPoints = 0;

        foreach (Objective objective in Objectives)
        {
            // update the current
            if (objective.Earned)
                currentRewardPoints += objective.RewardPoints;

            // update the potential
            potentialRewardPoints += objective.RewardPoints;
        }

    }


    private void ObjectiveEarned()
    {
        UpdateRewardPointTotals();
        // play achievement sound				
        GameObject.Find("__AudioManager").SendMessage("PlayObjectiveEarned");
    }


    /// <summary>
    /// Ignored in tutorial mode. A true result from AddProgress is treated as newly earned and
    /// triggers the sound, banner and slot flowers. saveRequired is set even when nothing was
    /// earned, but not for unknown names.
    /// </summary>
    public void Add(string objectiveName, float progressAmount)
    {
        if (tutorialMode) {
            return;
        }
        Objective objective = GetObjectiveByName(objectiveName);

        if (objective == null)
        {
            Debug.Log("ObjectiveManager::AddProgressToObjective() - Trying to add progress to an achievemnet that doesn't exist: " + objectiveName);
            return;
        }

        if (objective.AddProgress(progressAmount))
        {
            ObjectiveEarned();

            ShowObjectiveDropDown(objective);

            // Matches slots by name rather than by reference, so a unique name finds its slot.
            for (int h = 0; h < activeObjectives.Length; h++) {
                if (Objectives[activeObjectives[h]].Name == objective.Name) {
                    AddStarsToObjectivesBoard(h);
                }
            }


        }

        saveRequired = true;
    }

    /// <summary>
    /// Same flow as Add, but it sets an absolute progress value through SetProgress instead of
    /// adding to it.
    /// </summary>
    public void SetProgressToObjective(string objectiveName, float newProgress)
    {
        if (tutorialMode) {
            return;
        }
        Objective objective = GetObjectiveByName(objectiveName);

        if (objective == null)
        {
            Debug.Log("ObjectiveManager::SetProgressToObjective() - Trying to add progress to an achievemnet that doesn't exist: " + objectiveName);
            return;
        }

        if (objective.SetProgress(newProgress))
        {
            ObjectiveEarned();

            ShowObjectiveDropDown(objective);

            for (int h = 0; h < activeObjectives.Length; h++) {
                if (Objectives[activeObjectives[h]].Name == objective.Name) {
                    AddStarsToObjectivesBoard(h);
                }
            }

        }

        saveRequired = true;
    }

    public void RewardStarsToPlayer(int _stars) {
        GameObject.Find("_PlayerLevelManager").SendMessage("RewardStarsToPlayer", _stars);
    }

    public void AddStarsToObjectivesBoard(int _obj) {
        GameObject.Find("_Objectives_Container").SendMessage("ShowFlower", _obj);
    }

    /// <summary>
    /// Instantiates the banner at the origin and wraps the description. The counter restarts only
    /// after a space that comes once the threshold is reached, and the space stays at the end of
    /// the line. Example with 14: "Collect twenty golden flies" reaches 14 at the "y" and breaks
    /// after the following space, giving "Collect twenty " then "golden flies". A text with no
    /// later space is not broken.
    /// </summary>
    public void ShowObjectiveDropDown(Objective objective) {
        GameObject newObjective = (GameObject)Instantiate(displayObjective, Vector3.zero,Quaternion.identity);
        string text = objective.Description;
        string finalText;
        if (text.Length < numCharsPerLine) {
            finalText = text;
        }
        else {
            int i = 0;
            finalText = string.Empty;
            for (int x = 0; x < text.Length; x++) {
                finalText += text[x];
                i++;
                if (i >= numCharsPerLine) {
                    if (text[x] == ' ') {
                        i = 0;
                        finalText += "\n";
                    }
                }
            }
        }
        newObjective.GetComponentInChildren<exSpriteFont>().text = "OBJECTIVE COMPLETE!\n" + finalText;
    }

    /// <summary>
    /// Refreshes the three panels; the showObjectives flag is not changed here.
    /// </summary>
    public void ShowObjectives()
    {
        UpdateScrollView2();
    }

    /// <summary>
    /// Only clears the flag; the panels themselves are not touched.
    /// </summary>
    public void HideObjectives()
    {
        showObjectives = false;
    }

    public void RefreshObjectivesList() {
        UpdateScrollView2();
    }

    /// <summary>
    /// Fills UIAchieveDisplay children in hierarchy order and skips negative slots; any
    /// non-negative slot indexes items, so at least three children are needed.
    /// </summary>
    public void UpdateScrollView() {
        UIAchieveDisplay[] items = GameObject.Find("EZGUI_ObjectivesScrollList").GetComponentsInChildren<UIAchieveDisplay>();

        for (int i = 0; i < 3; i++)
        {
            if (activeObjectives[i] < 0) continue;
            items[i].SetName(Objectives[activeObjectives[i]].Name);
            items[i].SetDescription(Objectives[activeObjectives[i]].Description);
            items[i].SetProgress(Objectives[activeObjectives[i]].GetFormattedProgress());
            items[i].SetPoints("Points: " + Objectives[activeObjectives[i]].RewardPoints.ToString());
            items[i].SetComplete(Objectives[activeObjectives[i]].Earned);

        }
    }

    /// <summary>
    /// Checks all three slots without stopping early, and is true when any one of them is earned.
    /// </summary>
    public bool IsAnyObjectiveComplete() {
        bool isComplete = false;
        for (int i = 0; i < 3; i++)
        {
            if (Objectives[activeObjectives[i]].Earned) {
                isComplete = true;
            }
        }
        return isComplete;
    }

    /// <summary>
    /// Slot 0 goes to panel 1, slot 1 to panel 2 and slot 2 to panel 3, each found by name.
    /// </summary>
    public void UpdateScrollView2() {
        exSpriteFont topobj;
        topobj = GameObject.Find("_ObjectiveBackground_1").GetComponentInChildren<exSpriteFont>();
        UpdateObj(topobj, 0);
        topobj = GameObject.Find("_ObjectiveBackground_2").GetComponentInChildren<exSpriteFont>();
        UpdateObj(topobj, 1);
        topobj = GameObject.Find("_ObjectiveBackground_3").GetComponentInChildren<exSpriteFont>();
        UpdateObj(topobj, 2);
    }

    /// <summary>
    /// Applies the same wrapping as the banner directly on the font text. GetComponentsInChildren
    /// includes _obj's own font first, so index 1 is the progress font beneath it. That font is
    /// cleared when the difficulty equals 99999.
    /// </summary>
    private void UpdateObj(exSpriteFont _obj, int _index) {
        string text = Objectives[activeObjectives[_index]].Description;
        if (text.Length < numCharsPerLine) {
            _obj.text = text;
        }
        else {
            int i = 0;
            _obj.text = string.Empty;
            for (int x = 0; x < text.Length; x++) {
                _obj.text += text[x];
                i++;
                if (i >= numCharsPerLine) {
                    if (text[x] == ' ') {
                        i = 0;
                        _obj.text += "\n";
                    }
                }
            }
        }
        if (Objectives[activeObjectives[_index]].Difficulty != 99999) {
            _obj.GetComponentsInChildren<exSpriteFont>()[1].text = Objectives[activeObjectives[_index]].GetFormattedProgress();
        }
        else {
            _obj.GetComponentsInChildren<exSpriteFont>()[1].text = string.Empty;
        }
    }

    /// <summary>
    /// Stars are rewarded while each slot still holds its earned objective; the replacement draw in
    /// CheckForCompletedObjectives runs only afterwards, so reversing the order would reward the
    /// new objectives.
    /// </summary>
    public IEnumerator ProcessCompletedObjectives() {
        for (int i = 0; i < 3; i++)
        {
            if (activeObjectives[i] < 0) continue;
            if (Objectives[activeObjectives[i]].Earned) {
                RewardStarsToPlayer(Objectives[activeObjectives[i]].StarsRewardedOnCompletion);
                GameObject.Find("_Objectives_Container").SendMessage("ObjectiveCompleted", i);
                yield return new WaitForSeconds(1f);
            }
        }
        yield return new WaitForSeconds(1f);
        UpdateCompleted();
    }

    /// <summary>
    /// Starts the check as a coroutine; calling the iterator method directly only creates it and
    /// runs none of its body.
    /// </summary>
    public void UpdateCompleted() {
        StartCoroutine(CheckForCompletedObjectives());
    }

}
