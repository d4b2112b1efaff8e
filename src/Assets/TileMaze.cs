/*
 * Tracks a set of maze tiles, firing its traps once every tile reports being stepped on and then
 * marking each tile solved. BreakTiles breaks all tiles and ResetTiles restores them five seconds
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileMaze : TrapTrigger
{
    public List<TileMazeTile> tileList;

    private int steppedOnTiles;

    public void CheckState()
    {
        // The count is rebuilt on each check. An empty tile list satisfies the test at once, since
        // 0 >= 0.
        steppedOnTiles = 0;

        for (int i = 0; i < tileList.Count; i++)
        {
            if (tileList[i].steppedOn)
                steppedOnTiles += 1;
        }

        if (steppedOnTiles >= tileList.Count)
        {
            ActivateTraps();

            for (int i = 0; i < tileList.Count; i++)
            {
                tileList[i].solved = true;
                tileList[i].SolvedMaze();
            }
        }
    }

    public void BreakTiles()
    {
        for (int i = 0; i < tileList.Count; i++)
        {
            tileList[i].BreakAllTiles();
        }
        // Each call schedules its own reset, so repeated breaks queue several resets.
        Invoke("ResetTiles", 5f);
    }

    void ResetTiles()
    {
        for (int i = 0; i < tileList.Count; i++)
        {
            tileList[i].ResetTile();
        }
    }
}
