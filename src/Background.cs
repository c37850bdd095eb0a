/*
 * Swaps the background sprite between a landscape image and a portrait image according to the
 * orientation flag.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	private UI2DSprite _backgroundContainer;
	public Sprite LandscapeIMG;
	public Sprite PortraitIMG;
	private bool _isOrientationHorizontal = true;

	//--------------------------------------
	// PUBLIC
	//--------------------------------------

	//--------------------------------------
	// GET / SET
	//--------------------------------------
	public bool isOrientationHorizontal{
		get{return _isOrientationHorizontal;}
		set{
			_isOrientationHorizontal = value;
			// Before Awake has cached the container, the flag is only stored and no sprite changes
			// until it is set again.
			if (!ReferenceEquals(_backgroundContainer, null)){
				if (_isOrientationHorizontal){
					_backgroundContainer.sprite2D = LandscapeIMG;
				}else{
					_backgroundContainer.sprite2D = PortraitIMG;
				}
			}
		}
	}
	//--------------------------------------
	// GENERAL
	//--------------------------------------
	
	//--------------------------------------
	// CONSTRUCTOR
	//--------------------------------------
	
	//--------------------------------------
	// MONOBEHAVIOUR METHODS
	//--------------------------------------
	void Awake(){
		_backgroundContainer = GetComponent<UI2DSprite>();
		// Awake always starts on the landscape image, whatever value the flag holds.
		_backgroundContainer.sprite2D = LandscapeIMG;
	}
	
}
