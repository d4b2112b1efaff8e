/*
 * At Start, overwrites the inherited currentPlayerSelection with the character chosen in the
 * inspector.
 */
using UnityEngine;
using WitchThief;

namespace WitchThief
{
    public class GameCharacterSetter : WitchThiefBehaviour
    {
        public WitchThiefBehaviour.PlayerSelection forcedCharacter;

        // Use this for initialization
        void Start()
        {
            currentPlayerSelection = forcedCharacter;
        }

    }
}
