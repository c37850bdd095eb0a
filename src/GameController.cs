using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// MainScene controller, kept across scenes: scene changes, the network state, the back key,
/// achievements and the music pause. At start it registers the products, sets up purchasing and
/// analytics, and opens the intro scene.
/// </summary>
public class GameController : MonoBehaviour {
	public const string SCENE_INTRO = "IntroScene";
	public const string SCENE_PUZZLE_MENU = "PuzzleMenuScene";
	public const string SCENE_GAMEPLAY = "GameScene";
	public const string SCENE_BEST_TIMES = "BestTimesScene";

	public bool GlobalForceHorizontal = false;
	public ModalWindowPanel SoundSettingsPanel;
	public ModalWindowPanel ExitAppWindowPanel;

	// Set by the scene in view; called on the Android back key.
	public Action OnExitApp;
	public event Action NetworkChanged;
	public event Action<AchievementVO> OpenAchievement;

	private GameModel _gameModel;
	private bool _wasConnected;

	public bool IsConnected {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
		_gameModel = Singleton<GameModel>.Instance;
		_wasConnected = IsConnected;
	}

	void Start() {
		_gameModel.ProductIDs.Add(PurchaseManager.PRODUCT_ID_REMOVE_ADS);
		GameObject.FindGameObjectWithTag("PurchaseManager").GetComponent<PurchaseManager>().Setup(null, null);
		AnalyticsServices.AppsFlyerInit();
		LoadNewScene(SCENE_INTRO);
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && OnExitApp != null) {
			OnExitApp();
		}

		if (_wasConnected != IsConnected) {
			_wasConnected = IsConnected;
			if (NetworkChanged != null) {
				NetworkChanged();
			}
		}
	}

	public void LoadNewScene(string sceneName) {
		SceneManager.LoadScene(sceneName);
	}

	public void OnCloseApp() {
		Application.Quit();
	}

	public bool CheckAchievementComplete(string achievementKey) {
		return _gameModel.AchievementList[achievementKey].Completed;
	}

	/// <summary>
	/// Marks the achievement completed and saved, plays its sound and has the scene show it.
	/// </summary>
	public void DisplayAchievementPanel(string achievementKey) {
		Dictionary<string, AchievementVO> achievements = _gameModel.AchievementList;
		AchievementVO achievement = achievements[achievementKey];
		achievement.Completed = true;
		_gameModel.AchievementList = achievements;

		AudioManager.PlayAudio(AudioManager.SFX_ACHIEVEMENT_COMPLETE);

		if (OpenAchievement != null) {
			OpenAchievement(achievement);
		}
	}

	/// <summary>
	/// Mutes the music while an ad plays; music the player switched off stays off.
	/// </summary>
	public void PauseMusic(bool isPaused) {
		if (isPaused) {
			BackgroundMusicControl.VolumeOff();
		} else if (PlayerPrefs.GetString(AudioManager.BG_MUSIC_TOGGLE) == AudioManager.TOGGLE_ON) {
			BackgroundMusicControl.VolumeOn();
		}
	}

	/// <summary>
	/// After a Facebook link the user data changed; there is no server to authenticate with.
	/// </summary>
	public void AuthenticateUpdate() {
		_gameModel.UpdateUserDataViaHLStorage();
	}
}
