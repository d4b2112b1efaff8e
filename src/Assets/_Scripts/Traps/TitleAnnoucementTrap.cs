/*
 * Shows a title with main, sub and over text on the game UI for the configured duration when
 * activated.
 */
using UnityEngine;

using WitchThief;

public class TitleAnnoucementTrap : Trap
{
    public string titleMainText;
    public string titleSubText;
    public string titleOverText;
    public float duration;

    public override void Activate()
    {
        base.Activate();

        WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(titleMainText, titleSubText, titleOverText, duration);
    }
}
