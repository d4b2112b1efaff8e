/*
 * Marks a placed dungeon room and its exit point. At Start it raises its arena's wave budget by
 * the room's number, so later rooms spawn harder waves; room 3 lifts a waveDifficulty of 3 to 6.
 */
using UnityEngine;

namespace WitchThief
{
    public class DungeonRoom : WitchThiefBehaviour
    {
        public RoomType roomType;
        public Transform endPoint;
        public int roomNumber;
        public ArenaManager myArena;

        public enum RoomType
        {
            BattleRoom,
            StartRoom,
            BossRoom,
            Corridor
        }

        // Start is called before the first frame update
        void Start()
        {
            if (myArena != null)
            {
                myArena.waveDifficulty += roomNumber;
            }
        }
    }
}
