/*
 * Serializable user profile: Facebook ID, ad-removal purchase flag, current game key, tutorial
 * flag and per-difficulty game counts.
 */
using System;

[Serializable]
public class UserVO {
	public string UserFBID = string.Empty;
	public bool PurchasedHideAds = false;
	public string CurrentGameKey = string.Empty;
	public bool ViewedTutorial = false;
	/// <summary>
	/// Counts are kept as one comma-separated text of difficulty=count pairs, all zero by default.
	/// </summary>
	public static string GameCountListDefault = "easy=0,medium=0,hard=0,expert=0";
	public string GameCountList = GameCountListDefault;

	public UserVO(string fbUserValue = "", bool purchasedHideAds = false, string currentGameKey = "", bool viewedTutorial = false, 
					string gameCountList = "easy=0,medium=0,hard=0,expert=0") {
		this.UserFBID = fbUserValue;
		this.PurchasedHideAds = purchasedHideAds;
		this.CurrentGameKey = currentGameKey;
		this.ViewedTutorial = viewedTutorial;
		this.GameCountList = gameCountList;
	}
} // class
