/*
 * Fills the label on this object from a fixed template, replacing #VER with the app version and
 * #BUNDLE with the bundle version code, once in Start.
 */
using UnityEngine;

public class VersionBuildLabel : MonoBehaviour
{
	
	private UILabel _versionLabel;
	
	private string VersionTextTemple = "version #VER build #BUNDLE";
	
	private static string _versionCode = null;
	
	#region PUBLIC METHODS
	public static string versionCode 
	{
		get 
		{
			// The code is read once and then cached in a static shared by every label.
			if(_versionCode == null) 
			{
				_versionCode = AndroidInfo.bundleVersionCode.ToString ();
			}
			
			return _versionCode;
		}
	}
	#endregion
	// Use this for initialization
	#region PRIVATE METHODS
	private void Awake() 
	{
		this._versionLabel = GetComponent<UILabel>();
	}

	void Start()
	{
		string mystring = VersionTextTemple;

		// replace the placeholders with the build and version values
		mystring = mystring.Replace("#BUNDLE", string.Empty + VersionBuildLabel.versionCode);
		// #BUNDLE is replaced first, so #VER is matched on the partly filled text.
		mystring = mystring.Replace("#VER", Application.version);
		
		this._versionLabel.text = mystring;
	}	

	
	#endregion
	
}
