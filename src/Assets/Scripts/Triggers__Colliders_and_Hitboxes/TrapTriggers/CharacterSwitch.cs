/*
 * Acts as a trap that, once activated, also activates only the trap array matching the currently
 * selected player character, so one trigger can lead to different effects per character. Only the
 * Witch, Wizard, SwordMaiden and DollMaker selections are handled; any other selection gets just
 * the base activation.
 */
using UnityEngine;


    public class CharacterSwitch : Trap
    {
        /// <summary>
        /// Each array used must be assigned and hold no null entries, or the foreach or Activate
        /// throws.
        /// </summary>
        public Trap[] playigWitchTraps;
        public Trap[] playingWizardTraps;
        public Trap[] playingSMTraps;
        public Trap[] playingDMTraps;

        public override void Activate()
        {
            base.Activate();

            if (WitchThief.WitchThiefBehaviour.currentPlayerSelection == WitchThief.WitchThiefBehaviour.PlayerSelection.Witch)
            {
                foreach (Trap t in playigWitchTraps)
                {
                    t.Activate();
                }
            }
            else if (WitchThief.WitchThiefBehaviour.currentPlayerSelection == WitchThief.WitchThiefBehaviour.PlayerSelection.Wizard)
            {
                foreach (Trap t in playingWizardTraps)
                {
                    t.Activate();
                }
            }
            else if (WitchThief.WitchThiefBehaviour.currentPlayerSelection == WitchThief.WitchThiefBehaviour.PlayerSelection.SwordMaiden)
            {
                foreach (Trap t in playingSMTraps)
                {
                    t.Activate();
                }
            }
            else if (WitchThief.WitchThiefBehaviour.currentPlayerSelection == WitchThief.WitchThiefBehaviour.PlayerSelection.DollMaker)
            {
                foreach (Trap t in playingDMTraps)
                {
                    t.Activate();
                }
            }
        }

    }
