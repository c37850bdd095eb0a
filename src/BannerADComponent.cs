/*
 * Picks one of four banner sprites at random when the object starts and shows it on the attached
 * UI2DSprite at zero alpha.
 */
using UnityEngine;
using System;

public class BannerADComponent : MonoBehaviour {
	private UI2DSprite _backgroundContainer;

	//--------------------------------------
	// PUBLIC
	//--------------------------------------

	//--------------------------------------
	// GET / SET
	//--------------------------------------
	//--------------------------------------
	// GENERAL
	//--------------------------------------
	public Sprite Banner01IMG;
	public Sprite Banner02IMG;
	public Sprite Banner03IMG;
	public Sprite Banner04IMG;

	//--------------------------------------
	// CONSTRUCTOR
	//--------------------------------------
	
	//--------------------------------------
	// MONOBEHAVIOUR METHODS
	//--------------------------------------
	void Awake(){
		_backgroundContainer = GetComponent<UI2DSprite>();
	}

	// Use this for initialization
	void Start () {
		// Randomly select the banner to display
		int BannerNum = UnityEngine.Random.Range (1, 5);
		// Random.Range with integer bounds excludes the upper one, so BannerNum is 1 to 4 and
		// every case is reachable; Banner01IMG is only the starting value.
		Sprite renderBannerIMG = Banner01IMG;
		switch(BannerNum){
			case 1: renderBannerIMG = Banner01IMG;
				break;
			case 2: renderBannerIMG = Banner02IMG;
				break;
			case 3: renderBannerIMG = Banner03IMG;
				break;
			case 4: renderBannerIMG = Banner04IMG;
				break;
		}
		_backgroundContainer.sprite2D = renderBannerIMG;
		// Alpha 0 leaves the banner invisible until other code raises it.
		_backgroundContainer.alpha = 0f;
	}	
}
