using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class stores a dictionary name matrix that contains manipulation vectors that define where and to size an element should be on the screen.
/// </summary>
[Serializable]
public class ScreenSetttingVO : ScriptableObject {
	/// <summary>
	/// Holds per-orientation layout data for screen components.
	/// </summary>
	public bool IsHorizontal = false;
	public OrientationManager ScreenRatio = null;
	/// <summary>
	/// Unity does not serialize Dictionary fields, so these two maps exist only at runtime.
	/// </summary>
	public Dictionary<string, ComponentSettingValue> PositionComponentList = new Dictionary<string, ComponentSettingValue>();
	public Dictionary<string, ComponentSettingValue> ResizeComponentList = new Dictionary<string, ComponentSettingValue>();
}
