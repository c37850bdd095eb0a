/*
 * One block of the sudoku grid, holding a NUM_BOX_ROWS by NUM_BOX_COLS array of Box children that
 * Init creates. The other methods scan that array, either the whole block or one row or column of
 * it. They check values against GameDataManager's solution, find where a value is placed, remove
 * or toggle candidate marks, and clear guesses. Init must run before any of them, because they all
 * index _boxes directly.
 */
using UnityEngine;

public class Block : MonoBehaviour {
	private UITable _boxesTable;
	private Box[,] _boxes;
	private GridLoc _blockLoc;

	public GridLoc BlockLoc{
		get{return _blockLoc;}
	}

	public void Init(string blockName, GridLoc blockLoc, Box boxTemplate, Color boxColor){
		name = blockName;
		_blockLoc = blockLoc;
		_boxesTable = GetComponent<UITable>();
		// The size comes from GameDataManager, so every loop below uses the same bounds; GetBox
		// and the row and column methods do not check their indices against them.
		_boxes = new Box[GameDataManager.NUM_BOX_ROWS, GameDataManager.NUM_BOX_COLS];
		
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				// Each box is cloned from the template as a child of the table, then named by its
				// local coordinates, for example "Box: (1,2)".
				Box box = (NGUITools.AddChild (_boxesTable.gameObject, boxTemplate.gameObject)).GetComponent<Box>();
				string boxName = "Box: (" + r.ToString() + "," + c.ToString() + ")";
				// GetComponent<Block>() passes this block, so each box keeps a link back to its
				// owner.
				box.Init(boxName, new GridLoc(r, c), GetComponent<Block>(), boxColor);
				_boxes[r,c] = box;

			}
		}
		// The table lays out the new children only when Reposition is called.
		_boxesTable.Reposition();
	}

	public Box GetBox(GridLoc boxLoc){
		return _boxes[boxLoc.row, boxLoc.col];
	}

	public bool AreAllCellsCompleteInBlock(){
		// A box fails when it is blank or its value differs from the solution entry found through
		// its global box index; one failing box is enough to return false.
		bool block_is_complete = true;
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				Box thisBox = _boxes[r,c];
				int boxIndex = GameDataManager.GetGameBoxIndex(_blockLoc, thisBox.BoxLoc);
				string valueInBox = thisBox.BoxValue;
				string boxSolution = GameDataManager.GetBoxSolutionValue(boxIndex);
				bool correctAnswer = (valueInBox == boxSolution);
				if ((thisBox.BoxValue == GameDataManager.GetBlank()) || ! correctAnswer){
					block_is_complete = false;
					// This break leaves only the column loop; the row loop keeps going, but the
					// flag can no longer become true, so the result is the same.
					break;
				}
			}
		}
		return block_is_complete;
	}


	/// <summary>
	/// With OnlyFound set, a matching box that is not yet found is skipped and the scan continues,
	/// so the first found match in row-major order is returned; ExistBox is null whenever the
	/// result is false.
	/// </summary>
	public bool DoesValueExist(string value, out Box ExistBox, bool OnlyFound = false){
		bool boo_exist = false;
		ExistBox = null;
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				Box existBox = _boxes[r,c];
				if (existBox.BoxValue == value){
					if(OnlyFound){ 
						if(existBox.IsBoxFound){
							boo_exist = true; 
							ExistBox = existBox;
							break;
						}
					}else{
						boo_exist = true; 
						ExistBox = existBox;
						break;
					}
				}
			}
			// Needed because the inner break leaves only the column loop.
			if (boo_exist){break;}
		}
		return boo_exist;
	}

	/// <summary>
	/// Same search without the out box or the found filter: any box holding the value counts.
	/// </summary>
	public bool DoesValueExist(string value){
		bool boo_exist = false;
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				Box existBox = _boxes[r,c];
				if (existBox.BoxValue == value){
					boo_exist = true;
					break;
				}
			}
			if (boo_exist)break;
		}
		return boo_exist;
	}

	/// <summary>
	/// Scans one column from row 0 downward; col must be within NUM_BOX_COLS.
	/// </summary>
	public bool DoesValueExistCol(string value, int col, out Box ExistBox, bool OnlyFound = false){
		bool boo_exist = false;
		ExistBox = null;
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			Box existBox = _boxes[r,col];
			if (existBox.BoxValue == value){
				if(OnlyFound){ 
					if(existBox.IsBoxFound){
						boo_exist = true; 
						ExistBox = existBox;
						break;
					}
				}else{
					boo_exist = true; 
					ExistBox = existBox;
					break;
				}					
			}
		}
		return boo_exist;
	}

	/// <summary>
	/// Row counterpart of DoesValueExistCol, scanning the columns of one row from left to right.
	/// </summary>
	public bool DoesValueExistRow(string value, int row, out Box ExistBox, bool OnlyFound = false){
		bool boo_exist = false;
		ExistBox = null;
		for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
			Box existBox = _boxes[row,c];
			if (existBox.BoxValue == value){
				if(OnlyFound){ 
					if(existBox.IsBoxFound){
						boo_exist = true; 
						ExistBox = existBox;
						break;
					}
				}else{
					boo_exist = true; 
					ExistBox = existBox;
					break;
				}
			}
		}
		return boo_exist;
	}

	public void RemoveCandidateByValue(string value){
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				Box chkBox = _boxes[r,c];
				// Only boxes that still hold the candidate are touched, so calling this for an
				// absent value changes nothing.
				if (chkBox.HasCandidate(value)){
					chkBox.RemoveAndRefreshCandidate(value);
				}
			}
		}	
	}

	/// <summary>
	/// Limits removal to one column of this block; for example, col 1 touches only the boxes in
	/// column 1 of every row.
	/// </summary>
	public void RemoveCandidateByColValue(string value, int col){
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			Box chkBox = _boxes[r,col];
			if (chkBox.HasCandidate(value)){
				chkBox.RemoveAndRefreshCandidate(value);
			}
		}
	}

	public void RemoveCandidateByRowValue(string value, int row){
		for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
			Box chkBox = _boxes[row,c];
			if (chkBox.HasCandidate(value)){
				chkBox.RemoveAndRefreshCandidate(value);
			}
		}
	}
	/// <summary>
	/// Toggles u-candidate for all boxes including the current highlight (assuming the value in in the bottom of the stack).
	/// </summary>
	/// <param name="value">Value.</param>
	public void ToggleCandidates(string value){
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				Box chkBox = _boxes[r,c];
				if (chkBox.HasCandidate(value)){
					// The value itself is not passed on; each box holding it as a candidate gets
					// ToggleBoxCandidates(true).
					chkBox.ToggleBoxCandidates(true);
				}
			}
		}
	}

	/// <summary>
	/// Clears unsolved instances of the value in the block (usually because the user can't compute
	/// if the value is in the correct box given the preset values.
	/// </summary>
	/// <returns><c>true</c>, if incorrect value from block was cleared, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	public bool ClearIncorrectValueFromBlock(string value){
		// Every unfound box holding the value is reset to blank, not just the first, while boxes
		// marked found keep their value.
		bool boo_cleared = false;
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
				Box existBox = _boxes[r,c];
				if (existBox.BoxValue == value){
					if(! existBox.IsBoxFound){
						existBox.SetGuessValue(GameDataManager.GetBlank(), false);
					    boo_cleared = true;
					}
				}
			}
		}
		return boo_cleared;
	}

	/// <summary>
	/// Clears the first unsolved instance of the value in the column.
	/// </summary>
	/// <returns><c>true</c>, if incorrect value from block was cleared, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	/// <param name="col">Col.</param>
	public bool ClearIncorrectValueFromBlockCol(string value, int col){
		Box existBox;
		bool boo_cleared = false;
		for (int r = 0; r < GameDataManager.NUM_BOX_ROWS; ++r){
			existBox = _boxes[r,col];
			if (existBox.BoxValue == value){
				if(! existBox.IsBoxFound){
					existBox.SetGuessValue(GameDataManager.GetBlank(), false);
					boo_cleared = true;
					// Unlike the whole-block version, the column and row variants also restore the
					// box background to its original colour and stop after the first clear.
					existBox.BackgroundSprite.color = existBox.originalColor;
					break;
				}
			}
		}
		return boo_cleared;
	}

	/// <summary>
	/// Clears the first unsolved instance of the value in the row.
	/// </summary>
	/// <returns><c>true</c>, if incorrect value from block was cleared, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	/// <param name="row">Row.</param>
	public bool ClearIncorrectValueFromBlockRow(string value, int row){
		Box existBox;
		bool boo_cleared = false;
		for (int c = 0; c < GameDataManager.NUM_BOX_COLS; ++c){
			existBox = _boxes[row,c];
			if (existBox.BoxValue == value){
				if(! existBox.IsBoxFound){
					existBox.SetGuessValue(GameDataManager.GetBlank(), false);
					boo_cleared = true;
					existBox.BackgroundSprite.color = existBox.originalColor;
					break;
				}
			}
		}
		return boo_cleared;
	}
}
