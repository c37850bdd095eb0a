/*
 * XML-mapped puzzle: a blank attribute and the start state text.
 */
using System.Xml.Serialization;

public class Puzzle
{
    [XmlAttributeAttribute("blank")]
    public string blank { get; set; }

    [XmlTextAttribute()]
    public string startState { get; set; }
}
