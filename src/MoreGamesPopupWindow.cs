/*
 * A modal panel that adds portrait and landscape background sprite fields and a 2D sprite display,
 * with no behaviour of its own.
 */
using UnityEngine;

public class MoreGamesPopupWindow : ModalWindowPanel
{
    public Sprite PortraitBackground;
    public Sprite LandscapeBackground;


    public UI2DSprite WindowDisplay;
}
