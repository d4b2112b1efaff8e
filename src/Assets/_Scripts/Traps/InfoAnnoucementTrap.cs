/*
 * Shows a two-line info message on the game UI for the configured duration when activated.
 */
using UnityEngine;
using WitchThief;

public class InfoAnnoucementTrap : Trap
{
    public string infoMainText;
    public string infoSubText;
    public float duration;

    public override void Activate()
    {
        base.Activate();

        WitchThiefBehaviour.guiManager.gameUI.DisplayInfo(infoMainText, infoSubText, duration);
    }
}
