/*
 * Summons an object at the trap's position after a delay and a timed effect sequence, and can
 * register the result with a conquest trigger. When PassAlongConquest is set, Start raises the
 * trigger's killTarget by one up front, and both paths that abandon the summon lower it again. The
 * Summon coroutine checks the spot, waits summonDelay, shows summonFX for summonDuration, shows
 * summonCompleteFX, waits half a second, and then spawns or enables the object. All waits scale
 * with gameTimeScalar, so slowed game time stretches them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WitchThief;

public class SummonObjectTrap : Trap
{
	[SerializeField]
	[Tooltip(" This will be disabled at runtime. It is purely for use as a visual aid")]
	private GameObject visualAid;
    [Tooltip("If it should begin as soon as it is awakened")]
    public bool startOnAwake;

	[Tooltip("If true, a new object will be created, if false an disabled object will be enabled instead")]
    public bool instantiateNewObject;
	[Tooltip("A built in delay before activating, useful for timing staggered summons")]
	public float summonDelay;
	[Tooltip("The object to summon")]
	public GameObject summonedObject;
	private Entity spawnedEntity;
	private GameObject spawnedObject;
	[Tooltip("The object to summon")]
	public bool parentToTrap;

    [Tooltip("The visual effects that will be used.")]
    public GameObject summonFX;
    [Tooltip("The visual effects that will be used.")]
    public GameObject summonCompleteFX;
    [Tooltip("How long the summon FX will last before creating the object and it's completed FX")]
    public float summonDuration = 1;

	[Header("Conquest Pass alongs")]
	[Tooltip("Mark as true if you need to pass on the summoned entity to a conquest trigger")]
	public bool PassAlongConquest;
	[Tooltip("The conquest trigger to pass to.")]
	public ConquestTrigger targetConquest;

	private void Start()
	{
		if (visualAid)
		{
			visualAid.SetActive(false);
		}

        // With startOnAwake, Summon runs up to its first yield inside this call. A failed spawn
        // check therefore lowers killTarget before the line below raises it, and the net change is
        // still zero.
        if (startOnAwake)
			Activate();
		if (PassAlongConquest)
			targetConquest.killTarget += 1;
	}

	public override void Activate()
	{
		base.Activate();
		StartCoroutine(Summon());
	}

	/// <summary>
	/// Spawning is refused in three cases: the line from one unit above the trap to one unit above
	/// the player hits the canHit mask (triggers ignored); the line from one unit above the trap to
	/// three units below it hits that mask; or the player is closer than 2.1 units.
	/// </summary>
	private bool CorrectSpawnCheck()
	{
		bool canSpawn = true;
		LayerMask canHit = 9;
		RaycastHit hit;

		if (Physics.Linecast(transform.position + Vector3.up, WitchThiefBehaviour.thePlayer.pos + Vector3.up, out hit, canHit, QueryTriggerInteraction.Ignore))
		{
			canSpawn = false;
		}

		if (Physics.Linecast(transform.position + Vector3.up, transform.position - Vector3.up * 3, canHit))
		{
			canSpawn = false;
		}

		if (Vector3.Distance(transform.position, WitchThiefBehaviour.thePlayer.pos) < 2.1f)
		{
			canSpawn = false;
		}

		return canSpawn;
	}

	IEnumerator Summon()
	{
		if (!CorrectSpawnCheck())
		{
			Debug.LogError("Summon object at failed spawn check! It really probably should not be here!");
			if (PassAlongConquest)
				targetConquest.killTarget -= 1;
			// After this, the coroutine only yields; Destroy takes effect at the end of the frame,
			// and Unity stops the destroyed object's coroutines.
			Destroy(gameObject);
			yield return null;
			yield return null;
		}
		else
		{
			// Each frame subtracts deltaTime times gameTimeScalar, so at a scalar of 0.5 a
			// summonDelay of 1 lasts about 2 real seconds. The >= test means at least one frame
			// passes even with a delay of 0.
			float delayTimer = summonDelay;
			while (delayTimer >= 0)
			{
				delayTimer -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
				yield return null;
			}

			Instantiate(summonFX, transform.position, transform.rotation);
			WitchThiefBehaviour.audioController.PlaySFX(WitchThiefBehaviour.audioController.sfx_SummonLoop, true, transform);

			float t = summonDuration;

			while (t >= 0)
			{
				t -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
				yield return null;
			}

			Instantiate(summonCompleteFX, transform.position, transform.rotation);
			WitchThiefBehaviour.audioController.PlaySFX(WitchThiefBehaviour.audioController.sfx_SummonEnd, true, transform);

			// A fixed half second of scaled time between the completion effect and the spawn.
			t = 0.5f;
			while (t >= 0)
			{
				t -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
				yield return null;
			}

			// The player distance is checked again because the player can move during the effects;
			// the trap removes itself and its conquest count instead of spawning within 2.1 units
			// of them.
			if (Vector3.Distance(transform.position, WitchThiefBehaviour.thePlayer.pos) < 2.1f)
			{
				if (PassAlongConquest)
					targetConquest.killTarget -= 1;
				Destroy(gameObject);
				// The yield lets the end-of-frame Destroy happen; the coroutine stops with its
				// object, so the spawn below does not run.
				yield return null;
			}

			if (instantiateNewObject)
			{
				spawnedObject = Instantiate(summonedObject, transform.position, transform.rotation);
			}
			else
			{
				summonedObject.SetActive(true);
				spawnedObject = summonedObject;
			}

			if (parentToTrap)
			{
				spawnedObject.transform.parent = transform;
			}

			// spawnedEntity stays null when the object has no Entity component, and that value is
			// still what gets added to the conquest list below.
			if (spawnedObject.GetComponent<Entity>() != null)
			{
				spawnedEntity = spawnedObject.GetComponent<Entity>();
				spawnedEntity.spawnPos = transform.position;
			}

			if (PassAlongConquest)
				targetConquest.conquestableEntitiesList.Add(spawnedEntity);

			yield return null;
		}

		yield return null;
	}

}
