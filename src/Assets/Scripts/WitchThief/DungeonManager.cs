/*
 * Builds a linear dungeon at Start by chaining room prefabs end to end, placing each new room at
 * the previous room's endPoint position and rotation. After randomizing roomCount, it puts a start
 * room at the origin and fills odd indices with battle rooms and even ones with corridors. A
 * random end room comes last. Corridor turns are biased so the net left/right count stays between
 * -1 and 1. Every room is appended to roomList, which later placements index by r - 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class DungeonManager : WitchThiefBehaviour
    {
        [Header("Dungeon Info")]
        public LevelSet currentLevelSet;
        public int roomCount = 5;

        [Header("Room Prefabs")]
        public DungeonRoom roomsSpawn;
        public List<DungeonRoom> roomsBattleStraight;
        public List<DungeonRoom> roomsCorridorStr;
        public List<DungeonRoom> roomsCorridorLft;
        public List<DungeonRoom> roomsCorridorRgt;
        public List<DungeonRoom> roomsEnd;

        /// <summary>
        /// Net turns so far: each left turn subtracts one and each right turn adds one.
        /// </summary>
        private int roomTurnCount;
        private int roomDirection;
        /// <summary>
        /// Bounds for Random.Range on roomDirection; the upper bound is exclusive.
        /// </summary>
        private int turnLeftRange = -1;
        private int turnRightRange = 2;

        private bool wentStraight;
        private bool spawnedCorridor;

        private DungeonRoom dungeonRoomInstance;
        public List<DungeonRoom> roomList = new List<DungeonRoom>();

        public enum LevelSet
        {
            Forest,
            Castle,
            Cathedral,
            Library,
            Throne
        }

        // Start is called before the first frame update
        void Start()
        {
            // Integer Random.Range excludes the max, so the default 5 becomes 4, 5 or 6.
            roomCount = Random.Range(roomCount - 1, roomCount + 2);

            SpawnDungeon();
        }

        void SpawnDungeon()
        {
            // The inclusive bound gives roomCount + 1 rooms. With 4 that is start, battle,
            // corridor, battle, end room.
            for (int r = 0; r <= roomCount; r++)
            {
                // Spawn first room at 0,0,0
                if (r == 0)
                {
                    Debug.Log("Spawning First Room");
                    dungeonRoomInstance = Instantiate(roomsSpawn, Vector3.zero, Quaternion.identity) as DungeonRoom;
                    SpawnRoom(dungeonRoomInstance);
                    continue;
                }

                // Spawn last room
                if (r == roomCount)
                {
                    Debug.Log("Spawning Boss Room");
                    // Placement relies on roomList[r - 1] being the room added in the previous
                    // iteration.
                    dungeonRoomInstance = Instantiate(roomsEnd[Random.Range(0, roomsEnd.Count)], roomList[r - 1].endPoint.position, roomList[r - 1].endPoint.rotation) as DungeonRoom;
                    dungeonRoomInstance.roomNumber = r;
                    SpawnRoom(dungeonRoomInstance);
                    continue;
                }

                // Spawn corridor
                if (r % 2 == 0)
                {

                    // If the path has turned left more often
                    if (roomTurnCount <= -1)
                    {
                        turnLeftRange = 0;
                        turnRightRange = 2;
                    }
                    // If the path has turned right more often
                    else if (roomTurnCount >= 1)
                    {
                        turnLeftRange = -1;
                        turnRightRange = 1;
                    }
                    else
                    {
                        turnLeftRange = -1;
                        turnRightRange = 2;
                    }

                    roomDirection = Random.Range(turnLeftRange, turnRightRange);

                    // Turn Left
                    if (roomDirection <= -1)
                    {
                        roomTurnCount -= 1;
                        wentStraight = false;
                        dungeonRoomInstance = Instantiate(roomsCorridorLft[Random.Range(0, roomsCorridorLft.Count)], roomList[r - 1].endPoint.position, roomList[r - 1].endPoint.rotation) as DungeonRoom;
                    }
                    // Turn Right
                    else if (roomDirection >= 1)
                    {
                        roomTurnCount += 1;
                        wentStraight = false;
                        dungeonRoomInstance = Instantiate(roomsCorridorRgt[Random.Range(0, roomsCorridorRgt.Count)], roomList[r - 1].endPoint.position, roomList[r - 1].endPoint.rotation) as DungeonRoom;
                    }
                    // Turn straight
                    else
                    {
                        wentStraight = true;
                        dungeonRoomInstance = Instantiate(roomsCorridorStr[Random.Range(0, roomsCorridorStr.Count)], roomList[r - 1].endPoint.position, roomList[r - 1].endPoint.rotation) as DungeonRoom;
                    }
                }
                else
                {
                    dungeonRoomInstance = Instantiate(roomsBattleStraight[Random.Range(0, roomsBattleStraight.Count)], roomList[r - 1].endPoint.position, roomList[r - 1].endPoint.rotation) as DungeonRoom;
                }

                Debug.Log("Spawning Dungeon Room");
                // Set right after Instantiate, before the room's Start runs, so DungeonRoom sees
                // it when raising its arena's budget.
                dungeonRoomInstance.roomNumber = r;
                SpawnRoom(dungeonRoomInstance);
            }
        }

        void SpawnRoom(DungeonRoom dr)
        {
            roomList.Add(dr);
        }
    }
}
