using System.Collections.Generic;

namespace WitchThief
{
    /// <summary>
    /// Something the player's character turns to look at when walking by. Every enabled one is listed in PoIs.
    /// </summary>
    public class PointOfInterest : WitchThiefBehaviour
    {
        public static List<PointOfInterest> PoIs = new List<PointOfInterest>();

        void OnEnable()
        {
            PoIs.Add(this);
        }

        void OnDisable()
        {
            PoIs.Remove(this);
        }
    }
}
