/*
 * Intro screen controller for the title, the Facebook login and play-as-guest buttons, the logo
 * and a prompt window. Awake caches the guest label and its two colours, Start applies the
 * orientation layout, wires the click handlers and then schedules the delayed opening animation.
 * Both a guest click and either outcome of a Facebook link lead to the puzzle menu scene, while a
 * login attempt with no connection shows the prompt window instead. OnDestroy releases the
 * exit-app hook that Init registered with the game controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroScreenMediator : BaseMediator, ISceneMediator {
	public UISprite GameTitle;
	public UILabel DescriptionLabel;
	public UIButton FBLoginButton;
	public UIButton PlayAsGuestButton;
	public UIButton PNLogo;
	public Background BackgroundIMG;
	public SoundToggleButton SoundToggle;
	public ModalWindowPanel PromptWindowPanel;

	private UILabel _playAsGuestButtonLabel = null;
	private Color _playAsGuestPortColor;
	private Color _playAsGuestLandColor;

	protected override void Awake() {
		base.Awake();

		// Get elements
		this._playAsGuestButtonLabel = this.PlayAsGuestButton.GetComponent<UILabel>();
		// Two label colours for the guest button text: this one is used in portrait, the next in
		// landscape, and ChangeOrientation picks between them.
		this._playAsGuestPortColor = new Color(240.0f / 255, 86.0f / 255, 43.0f / 255);    // F0562B
		this._playAsGuestLandColor = new Color(250.0f / 255, 191.0f / 255, 15.0f / 255);   // FABF0F
	}

	void Start() {
		// if there's gameController object
		if (_gameController != null) {
			// The controller's force-horizontal setting is copied before ChangeOrientation runs,
			// so the first layout already respects it.
			this._orientationMgr.ForceHorizontal = this._gameController.GlobalForceHorizontal;
		}

		this.ChangeOrientation();

		// init
		this.Init();
		// Runs the scene-setup method after CALL_SETUP_SCENE_TIME seconds, once Init has wired the
		// handlers.
		this.Invoke(CALL_SETUP_SCENE_FUNCTION, CALL_SETUP_SCENE_TIME);
	}

	void Init() {
		// The button's default tint uses the same 240, 86, 43 values as the portrait label colour.
		this.PlayAsGuestButton.defaultColor = new Color32(240, 86, 43, 255);

		// add closed functions
		if (this.PromptWindowPanel != null)	{
			// EventDelegate finds handlers by method name, so renaming OnClosePromptWindow,
			// OnLogoClick, OnClickPlayAsGuest or OnClickLoginFB silently breaks these bindings.
			this.PromptWindowPanel.Button_01.onClick.Add(new EventDelegate(this, "OnClosePromptWindow"));
		}

		this.PNLogo.onClick.Add(new EventDelegate(this, "OnLogoClick"));
		this.PlayAsGuestButton.onClick.Add(new EventDelegate(this, "OnClickPlayAsGuest"));
		this.FBLoginButton.onClick.Add(new EventDelegate(this, "OnClickLoginFB"));
		if (_gameController != null) {
			// Registers this mediator as the exit-app handler; OnDestroy clears it again.
			this._gameController.OnExitApp = this.OnOpenCloseExitApp;
		}
	}

	void CallSetupScene() {
		// The Facebook button starts opening at once, while the guest button waits
		// CALL_SETUP_SCENE_TIME seconds; AnimAlphaScale plays its touch sound after that same
		// delay.
		this.FBLoginButton.GetComponent<AnimAlphaScale>().AnimOpening(0);
		this.PlayAsGuestButton.GetComponent<AnimAlphaScale>().AnimOpening(CALL_SETUP_SCENE_TIME);
	}

	public override void ChangeOrientation() {
		// Each branch sets the background orientation, places every element by fixed coordinates,
		// resizes the title and recolours the guest label, so a new element needs a position in
		// both branches.
		if (_orientationMgr.IsHorizontal) {
			this.BackgroundIMG.isOrientationHorizontal = true;

			SetTweenPosition(this.GameTitle.gameObject, -13, 269);
			SetSize(this.GameTitle.gameObject, 776, 476);

			SetTweenPosition(this.DescriptionLabel.gameObject, 16, 29);
			SetTweenPosition(this.FBLoginButton.gameObject, -6, -160);
			SetTweenPosition(this.PlayAsGuestButton.gameObject, -969, -362);
			SetTweenPosition(this.PNLogo.gameObject, -969, -469);

			this._playAsGuestButtonLabel.color = this._playAsGuestLandColor;

			SetTweenPosition(this.SoundToggle.gameObject, 409f, 448f);

		} else {
			this.BackgroundIMG.isOrientationHorizontal = false;
			SetTweenPosition(this.GameTitle.gameObject, 0, 168);
			SetSize(this.GameTitle.gameObject, 847, 577);

			SetTweenPosition(this.DescriptionLabel.gameObject, 0, -800);
			SetTweenPosition(this.FBLoginButton.gameObject, 0, -990);
			SetTweenPosition(this.PlayAsGuestButton.gameObject, 0, -247);
			SetTweenPosition(this.PNLogo.gameObject, 0, -390);

			this._playAsGuestButtonLabel.color = this._playAsGuestPortColor;

			SetTweenPosition(this.SoundToggle.gameObject, 478f, 409f);
		}
	}

	public void OnClickPlayAsGuest() {
		AnalyticsServices.TrackEvent("INTRO_PLAY_AS_GUEST", null);
		this.OnFireClickSFX();
		this._gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
	}

	public void OnClickLoginFB() {
		AnalyticsServices.TrackEvent("INTRO_LOGIN_FB", null);
		this.OnFireClickSFX();
		if (this._gameController.IsConnected) {
			// The status delegate is assigned before LoginToFB, so the result of this login
			// attempt reaches LoginStatusDelegate.
			this._facebookMgr.GetLoginStatus = this.LoginStatusDelegate;
			this._facebookMgr.LoginToFB();
		} else if (this.PromptWindowPanel != null) {
			this.PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
			this.PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
			UtilityHelper.OpenCloseModelWindow(this.PromptWindowPanel, true);
		}
	}

	void OnLogoClick() {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The same URL is sent as the analytics parameter and then opened.
		parameters.Add("URL", GameModel.URL_DRALAZO);

		AnalyticsServices.TrackEvent("PN_LOGO_GO_TO_STORE", parameters);
		Application.OpenURL(GameModel.URL_DRALAZO);
	}

	public void OnClosePromptWindow() {
		this.OnFireClickSFX();
		UtilityHelper.OpenCloseModelWindow(this.PromptWindowPanel, false);
	}

	protected override void HandleFBLinkSuccess() {
		base.HandleFBLinkSuccess();

		if (UtilityHelper.DEBUG) {
			Debug.Log("IntroMediator - HandleFBLinkSuccess");
		}
		// Success and failure both continue to the puzzle menu, so a failed link does not block
		// play.
		this._gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
	}

	protected override void HandleFBLinkFail() {
		base.HandleFBLinkFail();

		if (UtilityHelper.DEBUG) {
			Debug.Log("IntroMediator - HandleFBLinkFail");
		}
		this._gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (this._gameController != null) {
			// Clearing OnExitApp stops the controller from calling back into this destroyed
			// mediator.
			this._gameController.OnExitApp = null;
			this.RemoveEventsToExitApp();
		}
	}
} // class
