/*	Genric class to represent a location in the grid (used for tool tips and pointing)*/ 
public class GridLoc {
	public int row { get; set; }        
	public int col { get; set; }        

	public GridLoc(int row, int col) {
        this.row = row;
        this.col = col;
    }

	public GridLoc() {
		this.row = 0;
		this.col = 0;
	}

	public override string ToString() {
	    // Formats as "row,col", so row 2 and col 5 give "2,5".
	    return string.Empty + this.row + "," +  this.col;
	}
} // class
