using UnityEngine;

/// <summary>
/// This class is used to store an object - whether a component, gameObject or a UI native type - with its vector3 position and
/// binded with a name in a dictionary for look-up.
/// </summary>
public class ComponentSettingValue {
	/// <summary>
	/// Pairs a GameObject with a target position for lookup by name.
	/// </summary>
	public ComponentSettingValue(GameObject component, Vector3 position){
		this.component = component;
		this.position = position;
		
	}
	public GameObject component {get; set;}
	public Vector3 position {get; set;}
}
