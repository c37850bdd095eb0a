/*
 * Recolours a toggle button's state sprite and label on press and release. Awake fetches the event
 * trigger; Start then calls Init, which registers the press and release handlers. On release, a
 * 0.1 s wait comes before the code reads UIToggle.value, so the colours follow the toggle's state
 * after it has changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;

public class CustomToggleButton : MonoBehaviour
{
    public UIToggle ToggleButton;
    public UISprite OnStateSprite;
    public UILabel ButtonLabel;
    public UIButton MainButton;

    public UIEventTrigger _EventTrigger;

    public Color EnabledTextColor = Color.blue;
    public Color EnabledDownTextColor = new Color(0.9411765f, 0.3372549f, 0.16862746f);
    public Color DefaultEnabledTextColor = new Color(0.9411765f, 0.3372549f, 0.16862746f);
    public Color UpStateOffStateColor;
    public Color UpStateColor;
    public Color DownStateColor;

    WaitForSeconds WaitSecondsToGo;

    /// <summary>
    /// Replaces any trigger assigned in the inspector with the one on this object.
    /// </summary>
    private void Awake()
    {
        _EventTrigger = GetComponent<UIEventTrigger>();
        MainButton.defaultColor = Color.white;
    }

    void Start()
    {
        
        Init();
    }

    void Init()
    {
        WaitSecondsToGo = new WaitForSeconds(.1f);
       
        _EventTrigger.onPress.Add(new EventDelegate(this, "OnStatePress"));
        _EventTrigger.onRelease.Add(new EventDelegate(this, "OnStateRelease"));
        
    }


    void OnStatePress()
    {

        OnStateSprite.color = DownStateColor;
        ButtonLabel.color = EnabledDownTextColor;
        
    }

    void OnStateRelease()
    {
        //I need to allow the button to fully out before it check value
        StartCoroutine(CheckForButtonState());
    }


    /// <summary>
    /// A toggle that is on gets UpStateOffStateColor and EnabledTextColor; one that is off gets
    /// UpStateColor and DefaultEnabledTextColor.
    /// </summary>
    IEnumerator CheckForButtonState()
    {
        yield return WaitSecondsToGo;
        
        if (ToggleButton.value)
        {
            OnStateSprite.color = UpStateOffStateColor;
            ButtonLabel.color = EnabledTextColor;
        }
        else
        {
            OnStateSprite.color = UpStateColor;
            ButtonLabel.color = DefaultEnabledTextColor;
        }
        
    }

    /// <summary>
    /// Changes only the label colour; the state sprite is left as it is.
    /// </summary>
    public void ChangeOnButtonText(bool Enabled)
    {
        if (Enabled)
        {
            ButtonLabel.color = EnabledTextColor;
        }
        else
        {
            ButtonLabel.color = DefaultEnabledTextColor;
        }
        
    }
}
