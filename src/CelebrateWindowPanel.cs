using System;
using UnityEngine;

/// <summary>
/// A modal panel whose press runs a callback set by its owner instead of toggling itself.
/// </summary>
public class CelebrateWindowPanel : ModalWindowPanel
{
    
    // This is defined in the TapirUITest class.  See StartGame() to see
    //  where this should be set in.
    public Action HandleBlockerClose;
    protected override void HandleOnPress()
    {
        Debug.Log("HandleOnPress");
        // Throws if HandleBlockerClose was not assigned before the first press.
        HandleBlockerClose.Invoke();
    }

}
