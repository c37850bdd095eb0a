using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Board data of the game in play: the puzzle's start state and solution, the mapping between
/// (block, box) locations and the 0..80 box index, the highlighted box, and the saved entries of
/// each box (sudokuSaveInputDataArray), which are handed to GameModel so a game resumes as it was.
/// </summary>
public class GameDataManager : MonoBehaviour {
	public const int NUM_BLOCK_ROWS = 3;
	public const int NUM_BLOCK_COLS = 3;
	public const int NUM_BOX_ROWS = 3;
	public const int NUM_BOX_COLS = 3;
	public const int NUM_GAME_COLS = NUM_BLOCK_COLS * NUM_BOX_COLS;
	private const string BLANK = ".";
	// Resources/sudoku/<difficulty>.xml holds the classic_sudoku puzzles of one difficulty; game id n is the n-th.
	private const string PUZZLE_PATH = "sudoku/";

	public static BoxDataVO[] sudokuSaveInputDataArray;

	private static string _startState = string.Empty;
	private static string _solution = string.Empty;
	private static int _curHighlightedBox = -1;

	public static int GetNumBoxes() {
		return NUM_GAME_COLS * NUM_GAME_COLS;
	}

	public static string GetBlank() {
		return BLANK;
	}

	/// <summary>
	/// Loads puzzle gameID (1 based) of the difficulty; nothing is highlighted and nothing is saved yet.
	/// </summary>
	public void GameSetup(string difficulty, string gameID) {
		XmlDocument puzzles = new XmlDocument();
		puzzles.LoadXml(Resources.Load<TextAsset>(PUZZLE_PATH + difficulty).text);
		XmlNode node = puzzles.DocumentElement.SelectNodes("classic_sudoku")[System.Convert.ToInt32(gameID) - 1];
		classic_sudoku puzzle = (classic_sudoku)new XmlSerializer(typeof(classic_sudoku)).Deserialize(new XmlNodeReader(node));

		_startState = puzzle.puzzle.startState.Replace(puzzle.puzzle.blank, BLANK);
		_solution = puzzle.solution;
		_curHighlightedBox = -1;
		sudokuSaveInputDataArray = null;
	}

	/// <summary>
	/// Index of the box in the whole grid, row by row; -1 when the location is outside the grid.
	/// </summary>
	public static int GetGameBoxIndex(GridLoc blockLoc, GridLoc boxLoc) {
		if (blockLoc.row < 0 || blockLoc.row >= NUM_BLOCK_ROWS || blockLoc.col < 0 || blockLoc.col >= NUM_BLOCK_COLS
			|| boxLoc.row < 0 || boxLoc.row >= NUM_BOX_ROWS || boxLoc.col < 0 || boxLoc.col >= NUM_BOX_COLS) {
			return -1;
		}
		int row = blockLoc.row * NUM_BOX_ROWS + boxLoc.row;
		int col = blockLoc.col * NUM_BOX_COLS + boxLoc.col;
		return row * NUM_GAME_COLS + col;
	}

	/// <summary>
	/// The block and box locations of a box index; an index outside the grid leaves them as they are.
	/// </summary>
	public static void GetHighlightLocs(ref GridLoc blockLoc, ref GridLoc boxLoc, int boxIndex) {
		if (boxIndex < 0 || boxIndex >= GetNumBoxes()) {
			return;
		}
		int row = boxIndex / NUM_GAME_COLS;
		int col = boxIndex % NUM_GAME_COLS;
		blockLoc = new GridLoc(row / NUM_BOX_ROWS, col / NUM_BOX_COLS);
		boxLoc = new GridLoc(row % NUM_BOX_ROWS, col % NUM_BOX_COLS);
	}

	public static int GetCurHighlightedBox() {
		return _curHighlightedBox;
	}

	public static void SetHighlightBox(int boxIndex) {
		_curHighlightedBox = boxIndex;
	}

	public static string GetBoxSolutionValue(int boxIndex) {
		return _solution[boxIndex].ToString();
	}

	/// <summary>
	/// The box as saved when there is an entry for it, else as the puzzle starts it (a given is found).
	/// </summary>
	public static string GetBoxStartStateValue(GridLoc blockLoc, GridLoc boxLoc, out bool isFound,
		out List<string> candidates, out Box.ViewState viewState) {
		int boxIndex = GetGameBoxIndex(blockLoc, boxLoc);
		BoxDataVO boxData = ReferenceEquals(sudokuSaveInputDataArray, null) ? null : sudokuSaveInputDataArray[boxIndex];
		if (ReferenceEquals(boxData, null)) {
			boxData = GetStartData(boxIndex);
		}
		isFound = boxData.IsFound;
		candidates = new List<string>(boxData.Candidates.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
		viewState = (Box.ViewState)boxData.CurrentViewState;
		return boxData.InputValue;
	}

	/// <summary>
	/// A box once found (a given or a solved box) stays found.
	/// </summary>
	public static void UpdateGameInputData(GridLoc blockLoc, GridLoc boxLoc, string value, bool isFound) {
		BoxDataVO boxData = GetSaveData(GetGameBoxIndex(blockLoc, boxLoc));
		boxData.InputValue = value;
		boxData.IsFound = boxData.IsFound || isFound;
		boxData.CurrentViewState = (int)(value == BLANK ? Box.ViewState.displayCandidate : Box.ViewState.displayValue);
		GameModel.Instance.BoxesStateData = sudokuSaveInputDataArray;
	}

	public static void UpdateGameInputCandidate(GridLoc blockLoc, GridLoc boxLoc, List<string> candidates) {
		GetSaveData(GetGameBoxIndex(blockLoc, boxLoc)).Candidates = string.Join(",", candidates.ToArray());
		GameModel.Instance.BoxesStateData = sudokuSaveInputDataArray;
	}

	private static BoxDataVO GetStartData(int boxIndex) {
		string value = _startState[boxIndex].ToString();
		return new BoxDataVO(value, value != BLANK);
	}

	/// <summary>
	/// Boxes without a saved entry get one from the start state, so every box is saved as it stands.
	/// </summary>
	private static BoxDataVO GetSaveData(int boxIndex) {
		if (ReferenceEquals(sudokuSaveInputDataArray, null)) {
			sudokuSaveInputDataArray = new BoxDataVO[GetNumBoxes()];
		}
		for (int i = 0; i < sudokuSaveInputDataArray.Length; ++i) {
			if (ReferenceEquals(sudokuSaveInputDataArray[i], null)) {
				sudokuSaveInputDataArray[i] = GetStartData(i);
			}
		}
		return sudokuSaveInputDataArray[boxIndex];
	}
}
