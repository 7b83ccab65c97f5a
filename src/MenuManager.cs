/*
 * Slides menu items between a hidden and a visible position with iTween. Each MItem builds its two
 * tween settings in Init; Show or Hide starts a move and records its direction, so that Completed
 * can send the matching callback and restart the bounce. MGroup bundles items under a name.
 * MenuManager runs Init on every item at Start and shows or hides groups by name, with the S and H
 * keys driving the PlayButton group and a panel.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MItem
{
    public string name;
    public bool enabled = true;
    public GameObject item;
    public Vector3 hiddenPosition;
    public Vector3 visiblePosition;
    public bool startHidden = true;
    public float moveTime = 1.0f;
    public iTween.EaseType easeType;
    public float hideStartDelay;
    public float showStartDelay;
    public bool ignoreTimeScale;
    public bool isLocal;
    
    /// <summary>
    /// Completed sends this method name to this target after a show; the hide pair below works the
    /// same way after a hide.
    /// </summary>
    public GameObject showOncompleteTarget;
    public string showOncompleteFunction;
    
    public GameObject hideOncompleteTarget;
    public string hideOncompleteFunction;
    
    /// <summary>
    /// Bouncing items get an endless ping-pong move of bounceAmount on y, each leg lasting
    /// bounceTime seconds.
    /// </summary>
    public bool isBouncy;
    public float bounceAmount = -11.0f;
    public float bounceTime = 0.3f;
    private bool bouncyMustExecuteOnComplete;
    
    /// <summary>
    /// Set by Show and cleared by Hide; Completed reads it to choose which callback to send.
    /// </summary>
    private bool executeOnCompleteShow = false;


    
    
    private Hashtable hashHide;
    private Hashtable hashShow;

    /// <summary>
    /// Show and Hide use the settings built here, so Init must run first. Later changes to
    /// positions, times or ease take effect only after CreateHashes runs again.
    /// </summary>
    public virtual void Init()
    {
        if ( startHidden )
        {
            item.transform.position = hiddenPosition;
        }
        else
        {
            item.transform.position = visiblePosition;
        }
        if ( easeType == iTween.EaseType.punch )
        {
            Debug.LogWarning("punch not supported");
            easeType = iTween.EaseType.easeInOutSine;
        }
        CreateHashes();
        
        if ( isBouncy )
        {
            Bounce( item );
        }
    }
    
    /// <summary>
    /// MoveBy is relative, so the bounce swings around wherever the item currently is.
    /// </summary>
    public virtual void Bounce( GameObject _item )
    {
             iTween.MoveBy( _item , iTween.Hash(
                                 "y", bounceAmount,
                                 "time", bounceTime,
                                 "easetype", iTween.EaseType.easeOutSine,
                                 "looptype", iTween.LoopType.pingPong
                                                    ));
    }
    
    /// <summary>
    /// The tweens carry no completion hook, so a caller must invoke this after a move, as the
    /// coroutines below do. A callback is sent only when a target is set and the method name is not
    /// empty.
    /// </summary>
    public virtual void Completed()
    {
        if ( isBouncy )
        {
            Bounce( item );
        }
        if ( executeOnCompleteShow)
        {
            if ( showOncompleteTarget != null && showOncompleteFunction != string.Empty )
            {
                showOncompleteTarget.SendMessage( showOncompleteFunction );
            }
        }
        else
        {
            if ( hideOncompleteTarget != null && hideOncompleteFunction != string.Empty )
            {
                hideOncompleteTarget.SendMessage( hideOncompleteFunction );
            }
        }
    }
    public virtual void CreateHashes()
    {
        hashHide = new Hashtable();
        hashHide = iTween.Hash( "position", hiddenPosition, "time", moveTime, "delay", hideStartDelay, "ignoretimescale", ignoreTimeScale, "easetype", easeType, "islocal", isLocal );
        
        hashShow = new Hashtable();
        hashShow = iTween.Hash( "position", visiblePosition, "time", moveTime, "delay", showStartDelay, "ignoretimescale", ignoreTimeScale, "easetype", easeType, "islocal", isLocal );
    }

    /// <summary>
    /// For a disabled item this does nothing and also leaves the recorded direction unchanged.
    /// </summary>
    public virtual void Show()
    {
        if ( enabled == true )
        {
            iTween.MoveTo( item, hashShow );
            executeOnCompleteShow = true;
        }
    }

    public virtual void Hide()
    {
        if ( enabled == true )
        {
            iTween.MoveTo( item, hashHide );
            executeOnCompleteShow = false;
        }
    }
}

[Serializable]
public class MGroup
{
    public string name;
    public MItem[] items;
}


[Serializable]
public class MenuManager : MonoBehaviour
{
    public MGroup[] groupTest;
    public MItem anItem;
    public UIPanel test;
    
    public virtual void Start()
    {

        foreach ( MGroup mg in groupTest )
        {
            foreach ( MItem mi in mg.items )
            {
                mi.Init();
            }
        }
    }

    public virtual void Update()
    {
        if ( Input.GetKeyDown( KeyCode.S) == true )
        {
            Show( "PlayButton" );
            test.BringIn();
        }
        if ( Input.GetKeyDown (KeyCode.H) == true )
        {
            Hide( "PlayButton" );
            test.Dismiss();
        }
    }

    /// <summary>
    /// Every group with a matching name is shown, so duplicate names act together, and an unknown
    /// name does nothing.
    /// </summary>
    public virtual void Show( string _groupName )
    {
        foreach ( MGroup mg in groupTest )
        {
            if ( mg.name == _groupName )
            {
                foreach ( MItem mi in mg.items )
                {
                    mi.Show();
                }
            }
        }
    }

    public virtual void Hide( string _groupName )
    {
        foreach ( MGroup mg in groupTest )
        {
            if ( mg.name == _groupName )
            {
                foreach ( MItem mi in mg.items)
                {
                    mi.Hide();
                }
            }
        }

    }

    /// <summary>
    /// Shows the first item of the first group, waits moveTime plus 0.1 seconds (1.1 seconds for a
    /// 1-second move), then runs its completion step; HideItemTest does the same for hiding.
    /// </summary>
    public virtual IEnumerator ShowItemTest()
    {
        groupTest[0].items[0].Show();
        yield return new WaitForSeconds( groupTest[0].items[0].moveTime + 0.1f );
        groupTest[0].items[0].Completed();
    }

    public virtual IEnumerator  HideItemTest()
    {
        groupTest[0].items[0].Hide();
        yield return new WaitForSeconds( groupTest[0].items[0].moveTime + 0.1f );
        groupTest[0].items[0].Completed();
    }
}
