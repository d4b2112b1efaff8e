/*
 * Writes timeScale into the shared gameTimeScalar every LateUpdate, overriding other writers while
 * enabled.
 */
using UnityEngine;
using WitchThief;

namespace WitchThief
{
    public class GameTimeScalarSetter : WitchThiefBehaviour
    {
        public float timeScale = 1;

        void LateUpdate()
        {
            gameTimeScalar = timeScale;
        }
    }
}
