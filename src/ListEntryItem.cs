/*
 * Holds inspector references to four labels and one sprite for a single list row.
 */
using UnityEngine;

public class ListEntryItem : MonoBehaviour
{
    public UILabel Label_01;
    public UILabel Label_02;
    public UILabel Label_03;
    public UILabel Label_04;
    public UISprite Image_01;
}
