/*
 * Serializable record of one game's state: difficulty, ID, start and update date strings, box
 * type, helper use, completion time, score, highlighted box and saved input.
 */
using System;



[Serializable]
public class GameInfoVO {
	public static string SCORE_ZERO = "0";
	public enum eBoxType {TEXT, SPRITE};

	public bool IsInPlay = false;
	public int GameSetNumber = 0;
	public eBoxType BoxType = eBoxType.TEXT;
	public bool UsedHelper = false;

	public string GameDifficulty = "Easy";
	public string GameID = "1";
	public string StartDateString = string.Empty;
	public string UpdateDateString = string.Empty;
	/// <summary>
	/// The default has the same hh:mm:ss shape that UtilityHelper.SetTimeFormat produces.
	/// </summary>
	public string TimeCompleted = "00:00:00";
	/// <summary>
	/// The constructor does not set Score, so a newly built game keeps SCORE_ZERO.
	/// </summary>
	public string Score = SCORE_ZERO;
	public int curHighlightedBox = -1;
	public string SaveInputDataArray = string.Empty;
	public string DisabledValues = string.Empty;

	public GameInfoVO(string difficulty, string ID, string startDateTime = "", string updateDateTime = "", 
						int gSetNumber = 0, eBoxType boxType = eBoxType.TEXT, bool usedHelper = false, 
						string timeCompleted = "00:00:00") {
		this.GameDifficulty = difficulty;
		this.GameID = ID;
		this.StartDateString = startDateTime;
		this.UpdateDateString = updateDateTime;
		this.GameSetNumber = gSetNumber;
		this.BoxType = boxType;
		// The constructor sets -1 again, matching the field initializer.
		this.curHighlightedBox = -1;
		this.UsedHelper = usedHelper;
		this.TimeCompleted = timeCompleted;
	}
} // class
