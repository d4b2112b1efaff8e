/*
 * Registers itself as metaGameContainer on Awake and holds four Player references set in the
 * Inspector.
 */
using UnityEngine;

namespace WitchThief
{
    // Holds the player characters for WitchThiefBehaviour.SpawnPlayer.
    public class MetaGameContainer : WitchThiefBehaviour
    {
        [Header("Player Characters")]
        public Player characterWitch;
        public Player characterWizard;
        public Player characterSwordMaiden;
        public Player characterDollMaker;

        void Awake()
        {
            metaGameContainer = this;
        }
    }
}
