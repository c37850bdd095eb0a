/*
 * XML root classic_sudoku holding a puzzle element, solution text and a difficulty attribute.
 */
using System.Xml.Serialization;

[System.Xml.Serialization.XmlRootAttribute("classic_sudoku")]
public class classic_sudoku
{
    public Puzzle puzzle { get; set; }

    public string solution { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute("difficulty")]
    public string difficulty { get; set; }
}
