// Stand-in for the NGUI asset: widgets, buttons, toggles, event triggers, tables and grids,
// tweens, EventDelegate and NGUITools, plus NGUITouch, which delivers a touch (press, release,
// click) the way NGUI's camera would. Called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Provides NGUI-named widgets, controls, tweens and event types that keep their state in plain
/// fields, with callbacks kept as EventDelegate lists run by EventDelegate.Execute over a copy of
/// each list. NGUITouch drives a touch by setting Input.touched and walking the object's components
/// for press, then release, then click when click is true and the object is still active.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();
    public class Parameter { public object value; }

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        var m = EngineLoop.Message(target.GetType(), methodName);
        if (m == null) Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
        else parameters = m.GetParameters().Select(p => new Parameter { value = p.HasDefaultValue ? p.DefaultValue : null }).ToArray();
    }

    internal EventDelegate CopyFor(Func<MonoBehaviour, MonoBehaviour> remap)
    {
        var d = (EventDelegate)MemberwiseClone();
        if (mTarget is object) d.mTarget = remap(mTarget);
        d.parameters = parameters.Select(p => new Parameter { value = p.value }).ToArray();
        return d;
    }

    public override string ToString() { return mMethodName ?? mCallback.Method.Name; }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (!mTarget) return;
        var m = EngineLoop.Message(mTarget.GetType(), mMethodName);
        if (m == null) { Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName); return; }
        try { m.Invoke(mTarget, parameters.Select(p => p.value).ToArray()); }
        catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToList()) d.Execute();
    }

    public override bool Equals(object o)
    {
        return o is EventDelegate d && (mCallback != null ? mCallback.Equals(d.mCallback)
            : ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName);
    }
    public override int GetHashCode() { return (mMethodName ?? "").GetHashCode(); }
}

public class UIRect : MonoBehaviour
{
    [SerializeField] protected float mAlpha = 1;
    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIPanel : UIRect { }
public class UIRoot : MonoBehaviour { }

public class UIWidget : UIRect
{
    [SerializeField] Color mColor = Color.white;
    public int width = 100, height = 100;
    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1;
}

public class UI2DSprite : UIWidget { public Sprite sprite2D; }
public class UIInput : MonoBehaviour { }
public class UIScrollBar : MonoBehaviour { }

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public Color defaultColor = Color.white;
    [NonSerialized] State mState;
    /// <summary>
    /// Setting state only stores it here, while NGUI's UIButtonColor also changes the target
    /// colour.
    /// </summary>
    public State state { get { return mState; } set { mState = value; } }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite = string.Empty, pressedSprite = string.Empty;
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragStart = new List<EventDelegate>();
    public List<EventDelegate> onDragEnd = new List<EventDelegate>();
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public int group;
    public bool optionCanBeNone;
    [SerializeField] bool mIsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>A grouped toggle that may not be none refuses to be set off; turning one on turns its group off.</summary>
    public bool value
    {
        get { return mIsActive; }
        set { if (group == 0 || value || optionCanBeNone) Set(value); }
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (var t in UnityEngine.Object.FindObjectsOfType(typeof(UIToggle)).Cast<UIToggle>())
                if (t != this && t.group == group) t.Set(false);
        mIsActive = state;
        var previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
}

public class UIWidgetContainer : MonoBehaviour
{
    public bool repositionNow;
    public Vector2 padding;
    public List<Transform> GetChildList() { return transform.children.ToList(); }
    public Transform GetChild(int i) { return transform.children[i]; }
    /// <summary>
    /// Only clears the flag and moves no children, unlike NGUI's UIGrid and UITable, which lay out
    /// their children.
    /// </summary>
    public virtual void Reposition() { repositionNow = false; }
    void Update() { if (repositionNow) Reposition(); }
}

public class UITable : UIWidgetContainer { public int columns; }
public class UIGrid : UIWidgetContainer { }

public class UIPopupList : UIWidgetContainer
{
    public static bool isOpen;
    public int fontSize;
    [SerializeField] string mSelected = string.Empty;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string value { get { return mSelected; } set { Set(value, true); } }
    public void Set(string v, bool notify)
    {
        if (mSelected == v) return;
        mSelected = v;
        if (notify) EventDelegate.Execute(onChange);
    }
}

/// <summary>Tweens run on game time: after the delay, over the duration, along the curve.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay, duration = 1;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] bool mStarted;
    [NonSerialized] float mStartTime;

    protected abstract void OnUpdate(float factor);

    public void ResetToBeginning() { mStarted = false; OnUpdate(animationCurve.Evaluate(0)); }
    /// <summary>
    /// Restarts from the beginning on the next Update, whereas NGUI's PlayForward continues from
    /// the tween's current point.
    /// </summary>
    public void PlayForward() { mStarted = false; enabled = true; }
    public void AddOnFinished(EventDelegate.Callback c) { onFinished.Add(new EventDelegate(c)); }

    /// <summary>
    /// Runs on Time.time, so timeScale slows it, whereas NGUI tweens ignore time scale by default.
    /// </summary>
    void Update()
    {
        if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
        if (Time.time < mStartTime) return;
        float f = duration > 0 ? Mathf.Clamp01((Time.time - mStartTime) / duration) : 1;
        OnUpdate(animationCurve.Evaluate(f));
        if (f < 1) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var t = go.GetComponent<T>() ?? go.AddComponent<T>();
        t.mStarted = false;
        t.duration = duration;
        t.delay = 0;
        t.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        t.enabled = true;
        return t;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    public float value
    {
        get { var r = GetComponent<UIRect>(); return r ? r.alpha : 1; }
        set { var r = GetComponent<UIRect>(); if (r) r.alpha = value; }
    }
    protected override void OnUpdate(float f) { value = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    public Color value
    {
        get { var w = GetComponent<UIWidget>(); return w ? w.color : Color.white; }
        set { var w = GetComponent<UIWidget>(); if (w) w.color = value; }
    }
    protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var t = Begin<TweenColor>(go, duration);
        t.from = t.value;
        t.to = color;
        if (duration <= 0) { t.value = color; t.enabled = false; }
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // The child keeps the prefab's layer here, while NGUI's AddChild gives it the parent's
        // layer.
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, parent.transform);
        go.name = prefab.name;
        return go;
    }
}

/// <summary>Delivers touches as NGUI's camera does: press, release, then click.</summary>
public static class NGUITouch
{
    public static void Press(GameObject go)
    {
        Input.touched = go;
        foreach (var c in go.components.ToList())
        {
            if (c is UIButtonColor b && b.enabled) b.state = UIButtonColor.State.Pressed;
            if (c is UIEventTrigger t && t.enabled) Fire(t, t.onPress);
            if (!go.activeInHierarchy) break;
        }
    }

    public static void Release(GameObject go, bool click)
    {
        Input.touched = go;
        foreach (var c in go.components.ToList())
        {
            if (c is UIButtonColor b) b.state = UIButtonColor.State.Normal;
            if (c is UIEventTrigger t && t.enabled) Fire(t, t.onRelease);
        }
        if (!click || !go.activeInHierarchy) return;
        foreach (var c in go.components.ToList())
        {
            if (c is UIButton b && b.enabled) EventDelegate.Execute(b.onClick);
            if (c is UIToggle g && g.enabled) g.value = !g.value;
            if (c is UIEventTrigger t && t.enabled) Fire(t, t.onClick);
        }
    }

    public static void Tap(GameObject go) { Press(go); Release(go, true); }

    static void Fire(UIEventTrigger t, List<EventDelegate> list)
    {
        UIEventTrigger.current = t;
        EventDelegate.Execute(list);
        UIEventTrigger.current = null;
    }
}
