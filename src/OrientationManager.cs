using UnityEngine;

/// <summary>
/// Reads the screen for the mediator beside it: whether it is horizontal, and which of the known
/// aspect ratios (long side over short side) it is nearest to.
/// </summary>
public class OrientationManager : MonoBehaviour {
	public const string SCREEN_RATIO_1_3 = "1.3";	// 4:3
	public const string SCREEN_RATIO_1_5 = "1.5";	// 3:2
	public const string SCREEN_RATIO_1_6 = "1.6";	// 16:10
	public const string SCREEN_RATIO_1_7 = "1.7";	// 16:9

	private static readonly string[] RATIO_NAMES = { SCREEN_RATIO_1_3, SCREEN_RATIO_1_5, SCREEN_RATIO_1_6, SCREEN_RATIO_1_7 };
	private static readonly float[] RATIO_VALUES = { 4f / 3f, 3f / 2f, 16f / 10f, 16f / 9f };

	public bool ForceHorizontal = false;

	private bool _isHorizontal = false;
	private string _screenAspectRatio = SCREEN_RATIO_1_7;

	public bool IsHorizontal {
		get { return ForceHorizontal || _isHorizontal; }
	}

	public string ScreenAspectRatio {
		get { return _screenAspectRatio; }
	}

	void Awake() {
		HandleUpdate();
	}

	public void HandleUpdate() {
		_isHorizontal = Screen.width > Screen.height;
		float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		int nearest = 0;
		for (int i = 1; i < RATIO_VALUES.Length; ++i) {
			if (Mathf.Abs(ratio - RATIO_VALUES[i]) < Mathf.Abs(ratio - RATIO_VALUES[nearest])) {
				nearest = i;
			}
		}
		_screenAspectRatio = RATIO_NAMES[nearest];
	}
}
