/*
 * A modal panel shown and hidden through ShowPanel, with an optional TweenScale animation. Opening
 * scales from zero to ScaleUpTo, then OnFinishedAnim plays ScaleUpTo back to one. Closing scales
 * from one to zero, then OnFinishedAnim deactivates the object. The isFinishedAnimate flag lets
 * OnFinishedAnim act only once per open or close. A press on the full-screen blocker toggles
 * visibility through HandleOnPress, which subclasses can override.
 */
using UnityEngine;


/*

A default panel to use either for guide, settings, etc.

*/

public class ModalWindowPanel : MonoBehaviour
{
    /// <summary>
    /// Start applies this value, so a panel starts hidden unless ShowPanel was set before Start
    /// ran.
    /// </summary>
    bool _showPanel = false;

    const float defaultSize = 1920f;

    TweenScale _twnScale;
    bool isFinishedAnimate = false;
    bool _killClose = false;

    public bool EnableCloseBlocker = false;
    public BoxCollider _blockerCollider;
    public UIEventTrigger _eventTrigger;
    public Vector3 ScaleUpTo = new Vector3(1.1f, 1.1f, 1.1f);

    public UIButton Button_01;
    public UIButton Button_02;
    public UIButton Button_03;
    public UIButton Button_04;
    public UIButton Button_05;
    public UIButton Button_06;

    public UIInput InputBox_01;
    public UILabel Label_01;
    public UILabel Label_02;

    void Start()
    {
        // This is to match other scenes that either does not have a Scale animation.
        SetupAnimation();

        gameObject.SetActive(_showPanel);

        // Falls back to this object's BoxCollider when none is assigned. In both cases the
        // collider becomes defaultSize square; the Vector2 converts to a Vector3 with z of 0.
        if (ReferenceEquals(_blockerCollider, null))
        {
            _blockerCollider = GetComponent<BoxCollider>();

            _blockerCollider.size =
                new Vector2(defaultSize, defaultSize);
        }
        else
        {
            _blockerCollider.size =
               new Vector2(defaultSize, defaultSize);
        }

        if (!ReferenceEquals(_eventTrigger, null))
        {
            _eventTrigger.onPress.Add(new EventDelegate(this, "HandleOnPress"));
        }
    }

    /// <summary>
    /// The lookup and handler registration happen only while _twnScale is null. Without a
    /// TweenScale, the lookup repeats on each call and the panel toggles instantly.
    /// </summary>
    void SetupAnimation()
    {
        if (ReferenceEquals(_twnScale, null))
        {
            _twnScale = GetComponent<TweenScale>();

            if (!ReferenceEquals(_twnScale, null))
            {
                _twnScale.onFinished.Add(new EventDelegate(this, "OnFinishedAnim"));
            }
        }

    }

    public void onPressEvent()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("ModalWindowPanel - onPressEvent() ");
        }

        HandleOnPress();
    }


    // The purpose of this is to set the value of _showPanel...

    public bool ShowPanel
    {
        get
        {
            return _showPanel;
        }
        set
        {
            _showPanel = value;

            SetupAnimation();

            // If we have something loaded into ModalWindowpane
            if (this)
            {
                if (ReferenceEquals(_twnScale, null))
                {
                    gameObject.SetActive(_showPanel);
                }
                else
                {
                    if (_showPanel)
                    {
                        AnimOpening();
                    }
                    else
                    {
                        AnimClosing();
                    }
                }
            }
            else
            {
                if (UtilityHelper.DEBUG)
                {
                    Debug.Log("ModelWindowPanel - ShowPanel() - Something not loaded");
                }
            }
        }
    }

    /// <summary>
    /// A one-shot flag that the next animated close consumes. Without a tween, AnimClosing never
    /// runs, so the flag stays set.
    /// </summary>
    public void KillClose()
    {
        _killClose = true;
    }

    void AnimOpening()
    {
        
        gameObject.SetActive(_showPanel);
        AudioManager.PlayAudio(AudioManager.SFX_TOUCH_NUMPAD);
        isFinishedAnimate = false;
        _twnScale.from = Vector3.zero;
        _twnScale.to = ScaleUpTo;
        // ResetToBeginning makes the tween restart from the new from value even if its last run
        // already finished.
        _twnScale.ResetToBeginning();
        _twnScale.PlayForward();
    }

    void AnimClosing()
    {
        // Skips the shrink tween and deactivates at once; isFinishedAnimate is left unchanged.
        if (_killClose == true)
        {
            _killClose = false;
            _showPanel = false;
            gameObject.SetActive(_showPanel);
            

        }
        else
        {
            isFinishedAnimate = false;
            _twnScale.from = new Vector3(1, 1, 1);
            _twnScale.to = Vector3.zero;
            _twnScale.ResetToBeginning();
            _twnScale.PlayForward();
        }


    }

    /// <summary>
    /// Trace for opening: the first finish sets the flag and plays the settle tween. The settle
    /// tween's finish then sees the flag set and does nothing.
    /// </summary>
    void OnFinishedAnim()
    {
        if (isFinishedAnimate == false)
        {
            isFinishedAnimate = true;

            if (_showPanel == false)
            {
                gameObject.SetActive(_showPanel);
            }
            else
            {
                _twnScale.from = ScaleUpTo;
                _twnScale.to = new Vector3(1, 1, 1);
                _twnScale.ResetToBeginning();
                _twnScale.PlayForward();
            }


        }
    }

    /// <summary>
    /// While EnableCloseBlocker is true, presses are ignored entirely, including the sound;
    /// otherwise the panel's visibility flips.
    /// </summary>
    protected virtual void HandleOnPress()
    {
        //This is custom done for CelebrateWindowPanel --- multiple times ---
        if (EnableCloseBlocker == true)
        {
            //This is to ignore the OnPress event.
            return;
        }
        

        if (_showPanel == true)
        {
            ShowPanel = false;
        }
        else
        {
            ShowPanel = true;
        }

        AudioManager.PlayAudio(AudioManager.SFX_TOUCH_GRIDBOX);
    }
}
