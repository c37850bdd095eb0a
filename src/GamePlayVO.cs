using System;

/// <summary>
/// Holds saved game attributes that identify a previously played game.
/// </summary>
[Serializable]
public class GamePlayVO{
	/// <summary>
	/// Saved state for one puzzle, keyed by GameKey.
	/// </summary>
	public string GameKey = string.Empty;
	/// <summary>
	/// -1 means no box is highlighted.
	/// </summary>
	public int curHighlightedBox = -1;
	/// <summary>
	/// Each string is 81 characters, one per cell of a 9×9 grid, with '.' for an empty cell.
	/// </summary>
	public string SaveInputData = ".................................................................................";
	public string BoxStateData = ".................................................................................";
	public string SaveInputDataArray = string.Empty;
}
