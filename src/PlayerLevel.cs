/*
 * Tracks stars toward completing one level and saves that progress in PlayerPrefs under keys built
 * from levelName, so each level needs a distinct name.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerLevel
{
    public string levelName;
    public bool completed;
    public int starsRequiredToComplete;
    public int currentStars;
    public int coinsRewardedOnCompletion;
    public int maxMultiplierLevelEarned;
    
    #region level functions
    public virtual bool IsComplete()
    {
        return completed;
    }
    
    /// <summary>
    /// Returns true only for the star that completes the level, and that star also resets
    /// currentStars to 0. With 3 required and 2 held, the call reaches 3, marks the level complete
    /// and returns true. Later calls return false until ResetLevel, and with 0 required no star is
    /// ever added.
    /// </summary>
    public virtual bool AddStar()
    {
        if ( completed )
        {
            return false;
        }
        if ( currentStars >= starsRequiredToComplete )
        {
            return false;
        }
        currentStars ++;
        if ( currentStars == starsRequiredToComplete )
        {
            completed = true;
            currentStars = 0;
        }
        return completed;
    }
    
    public virtual void ResetLevel()
    {
        completed = false;
        currentStars = 0;
    }
    #endregion

    #region PlayerPrefs
    /// <summary>
    /// Missing keys load as an incomplete level with no stars.
    /// </summary>
    public virtual void LoadLevel()
    {
        if ( PlayerPrefs.GetInt("player_level_" + levelName + "_is_complete" , 0 ) == 0)
        {
            completed = false;
        } 
        else
        {
            completed = true;
        }
        currentStars = PlayerPrefs.GetInt("player_level_" + levelName + "_current_stars" , 0 );
    }
    
    public virtual void SaveLevel()
    {
        if ( completed == true )
        {
            PlayerPrefs.SetInt("player_level_" + levelName + "_is_complete" , 1 );
        } 
        else
        {
            PlayerPrefs.SetInt("player_level_" + levelName + "_is_complete" , 0 );
        }
        PlayerPrefs.SetInt("player_level_" + levelName + "_current_stars" , currentStars );
    }
    #endregion
    
}
