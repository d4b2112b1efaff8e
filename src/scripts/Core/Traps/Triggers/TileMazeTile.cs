/*
 * One tile of a maze puzzle owned by the TileMaze found among its parents. The first player step
 * lights the tile and asks the maze to check its state. A second step on a lit tile breaks it and
 * asks the maze to break the tiles. The maze calls BreakAllTiles, ResetTile and SolvedMaze to set
 * each tile's look and flags.
 */
using UnityEngine;

public class TileMazeTile : TrapTrigger
{
	public Color tileOff;
	public Color tileOn;
	public Color tileBroken;
	
	public float offEmissiveStr;
	public float onEmissiveStr;
	
	Renderer myRen;
	public bool steppedOn;
	public bool broken;
	public bool solved;
	TileMaze parent;
	
	void Start()
	{
		myRen = transform.GetComponent<Renderer>();
		parent = GetComponentInParent<TileMaze>();
	}
	
	bool canStepOn = true;
	
	void OnTriggerEnter(Collider col)
	{
		if(solved == false && broken == false && col.tag == "Player" && canStepOn == true)
		{
			if(steppedOn == false)
			{
				myRen.material.SetColor("_EmissiveTint", tileOn);
				myRen.material.SetFloat("_EmissiveStr", onEmissiveStr);
				steppedOn = true;
				
				parent.CheckState();
			}
			
			else if(steppedOn == true)
			{
				myRen.material.SetColor("_EmissiveTint", tileBroken);
				broken = true;
				
				parent.BreakTiles();
			}
			
			// Set after both a light and a break, so standing on a tile counts once. It is cleared
			// only by leaving the trigger while unsolved, or by ResetTile.
			canStepOn = false;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(solved == false)
			canStepOn = true;
	}
	
	public void BreakAllTiles()
	{
		myRen.material.SetColor("_EmissiveTint", tileBroken);
		myRen.material.SetFloat("_EmissiveStr", onEmissiveStr);
		steppedOn = false;
		broken = true;
	}
	
	public void ResetTile()
	{
		myRen.material.SetColor("_EmissiveTint", tileOff);
		myRen.material.SetFloat("_EmissiveStr", offEmissiveStr);
		steppedOn = false;
		broken = false;
		canStepOn = true;
	}
	
	public void SolvedMaze()
	{
		myRen.material.SetColor("_EmissiveTint", tileOff);
		myRen.material.SetFloat("_EmissiveStr", 0f);
	}
}
