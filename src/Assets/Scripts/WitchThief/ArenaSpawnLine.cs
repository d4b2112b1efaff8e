/*
 * Defines a segment between two transforms along which an arena spaces up to maxSpawns enemies.
 */
using UnityEngine;

public class ArenaSpawnLine : MonoBehaviour
{
    public LineTier lineTier;
    public Transform lineStart;
    public Transform lineEnd;
    public bool singlePoint;
    public int maxSpawns;

    public enum LineTier
    {
        Basic,
        Hard,
        Center
    }
}
