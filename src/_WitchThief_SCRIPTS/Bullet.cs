using System.Collections.Generic;
using UnityEngine;

namespace WitchThief {
/// <summary>
/// A bullet. It does not move by itself: its BM_ modifiers move it. It hurts what its tags allow and pops when it dies.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Bullet : WitchThiefBehaviour {
	public enum TargetTags { Everything, OnlyPlayer, PlayerAndProps, OnlyEnemy, EnemyAndProps };
	[Tooltip("Which tags are we able to hit")]
	public TargetTags selectedTags;
	[Tooltip("How much damage should we do? Keep in mind the player has 1 hitpoint")]
	public int damageDealt = 1;
	[Tooltip("If true, this bullet is not destroyed when it hits something.")]
	public bool invincible;
	[Tooltip("Can the player's spells take hold of this bullet?")]
	public bool stealable = true;
	[Tooltip("The effect left behind when this bullet dies.")]
	public PopEffectTypes popEffect;
	[Tooltip("The zone the player grazes this bullet with, switched off with the bullet's own collider.")]
	public GameObject grazeZone;

	[Header("Indicators")]
	[Tooltip("Renderers tinted to show whom this bullet hurts.")]
	public Renderer[] indicators;
	[Tooltip("The tint of the indicators while this bullet hurts the player.")]
	public Color enemyBulletColour = new Color(0.97f, 0.13f, 0.03f, 1f);
	[Tooltip("The tint of the indicators while this bullet hurts enemies.")]
	public Color playerBulletColour = new Color(0.05f, 0.14f, 0.27f, 0.29f);

	/// <summary>
	/// Every live bullet: Awake adds each one and OnDestroy removes it. Being static, the list is
	/// shared across scenes.
	/// </summary>
	public static List<Bullet> allBullets = new List<Bullet>();

	[HideInInspector]
	public float collectionTimer;
	[HideInInspector]
	public bool grazed;

	private void Awake () {
		allBullets.Add(this);
		SessionDebugInfo.bulletsSpawnedTotal++;
		SaveFile save = SaveSystem.saveFile;
		save.stat_BulletsFiredTotal++;
		// Counted once, by the tags the bullet has at Awake. Later changes to selectedTags don't
		// move it between counters.
		if(IsEnemyBullet) save.stat_BulletsFiredEnemy++;
		else save.stat_BulletsFiredPlayer++;
		// The gallery's announcements, shown by the main menu.
		if(save.stat_BulletsFiredTotal == 10000) save.Ann_TenThousandBullets = 1;
		// Exact equality works because the total rises by one per bullet, so each announcement is
		// set when that count is reached.
		if(save.stat_BulletsFiredTotal == 100000) save.Ann_HundredThousandBullets = 1;
	}

	private void OnDestroy () {
		allBullets.Remove(this);
	}

	private void OnTriggerEnter (Collider hit) {
		Entity target = FindTarget(hit);
		// Colliders the tags don't allow are ignored with no damage and no death. So are enemy or
		// prop colliders without an Entity.
		if(target == null) return;

		if(debugThis) Debug.Log(name + " has hit " + hit.name);

		target.DealDamage(damageDealt);

		// An invincible bullet survives and can hit again on each new trigger entry.
		if(!invincible) ScheduleDeath();
	}

	/// <summary>
	/// The entity behind this collider, if the selected tags allow this bullet to hurt it.
	/// </summary>
	protected Entity FindTarget (Collider hit) {
		// Everything counts for all three. The paired options count for two: PlayerAndProps hits
		// the player's hitbox and props but not enemies.
		bool hitsPlayer = selectedTags == TargetTags.Everything || selectedTags == TargetTags.OnlyPlayer || selectedTags == TargetTags.PlayerAndProps;
		bool hitsEnemies = selectedTags == TargetTags.Everything || selectedTags == TargetTags.OnlyEnemy || selectedTags == TargetTags.EnemyAndProps;
		bool hitsProps = selectedTags == TargetTags.Everything || selectedTags == TargetTags.PlayerAndProps || selectedTags == TargetTags.EnemyAndProps;

		//Only the player's bullet hitbox can be hit, not the whole body.
		if(hitsPlayer && hit.GetComponent<PlayerHitbox>() != null) return thePlayer;
		if(hitsEnemies && hit.CompareTag("Enemy")) return hit.GetComponent<Entity>();
		if(hitsProps && hit.CompareTag("Props")) return hit.GetComponent<Entity>();

		return null;
	}

	/// <summary>
	/// Pops the bullet and destroys it at the end of the frame.
	/// </summary>
	public void ScheduleDeath () {
		if(popEffect != PopEffectTypes.none) PopEffectPools.Request(popEffect).Init(this);

		Destroy(gameObject);
	}

	// An enemy's bullet: one that hurts the player.
	bool IsEnemyBullet {
		// The same test as hitsPlayer in FindTarget, so Everything counts as an enemy bullet.
		get { return selectedTags == TargetTags.Everything || selectedTags == TargetTags.OnlyPlayer || selectedTags == TargetTags.PlayerAndProps; }
	}

	/// <summary>
	/// Tints the indicators for whom the bullet hurts now.
	/// </summary>
	public void SetIndicatorColours () {
		Color indicatorColour = playerBulletColour;
		if(IsEnemyBullet) indicatorColour = enemyBulletColour;

		foreach(Renderer indicator in indicators) {
			// Unity's material gives each renderer its own copy, so only this bullet's indicators
			// change. Call this again after changing selectedTags.
			indicator.material.SetColor("_TintColor", indicatorColour);
		}
	}
}
}
