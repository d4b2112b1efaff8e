/*
 * Blocks bullets that touch its trigger over a timed life: it summons, stays active for
 * shieldLife, unsummons, then destroys itself. The Start coroutine owns that sequence and toggles
 * shieldActive, which OnTriggerEnter checks before destroying any bullet. When fadeAlpha is set,
 * FadeAlpha runs alongside each phase change to move the material's alpha.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief {
public class BulletShield : WitchThiefBehaviour {
  	/// <summary>
  	/// Chooses which bullets are blocked, matched against each bullet's selectedTags in
  	/// OnTriggerEnter.
  	/// </summary>
  	public enum BlockedBulletTypes { PlayerBullets, EnemyBullets, AllBullets }
  	[Tooltip("How long the shield is active for. Leave at 0 for infinite life.")]
  	public float shieldLife;
  	[Tooltip("How long the effects that clean up and create the shield will last for.")]
  	public float summonDuration;
  	[Tooltip("How long the effects that clean up and create the shield will last for.")]
  	public float unSummonDuration;
	[Tooltip("What kind of bullets does this shield block?")]
	public BlockedBulletTypes blockedBullets;

	[Space(10)]
	[Header("Quick Setup / Optional")]
	[Tooltip("Will fade the alpha up and down for summon effects.")]
  	public bool fadeAlpha;
	[Tooltip("The name of the colour property on the material of the shield.")]
  	public string materialAlphaProperty = "_TintColor";
  	private bool shieldActive;

  	/// <summary>
  	/// Editor setup that adds a Rigidbody and a unit-sized trigger BoxCollider when they are
  	/// missing.
  	/// </summary>
  	private void Reset () {
		if (!transform.GetComponent<Rigidbody>()) transform.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = true;

		if (!transform.GetComponent<BoxCollider>()) transform.gameObject.AddComponent<BoxCollider>();
		boxCol.isTrigger = true;
		boxCol.size = Vector3.one;
	}

	private IEnumerator Start () {
		if(debugThis) Debug.Log("Summoning Shield");

		shieldActive = false;

		// The fade runs as its own coroutine, so the summon wait starts at once instead of after
		// the fade.
		if(fadeAlpha) StartCoroutine(FadeAlpha(0f, 1f, 10f));

		yield return new WaitForSeconds(summonDuration);

		shieldActive = true;

		if(debugThis) Debug.Log("Shield Active");

		// Zero means infinite: a wait of float.MaxValue seconds effectively never elapses.
		if(shieldLife == 0) shieldLife = float.MaxValue;

		yield return new WaitForSeconds(shieldLife);

		shieldActive = false;

		if(debugThis) Debug.Log("Unsummoning Shield");

		if(fadeAlpha) StartCoroutine(FadeAlpha(1f, 0f, 10f));

		yield return new WaitForSeconds(unSummonDuration);

		if(debugThis) Debug.Log("Destroying Shield");

		// Destruction is delayed a further half second after the unsummon wait.
		Destroy(gameObject, 0.5f);

		yield return null;
	}

	protected virtual void OnTriggerEnter (Collider hit) {
		if(debugThis) Debug.Log(name + " has blocked " + hit.name);

		if(!shieldActive) return;

		if(hit.GetComponent<Bullet>()) {
			Bullet hitBullet = hit.GetComponent<Bullet>();

			// Bullets aimed at the player count as enemy bullets, and those aimed at enemies count
			// as player bullets.
			if(blockedBullets == BlockedBulletTypes.EnemyBullets || blockedBullets == BlockedBulletTypes.AllBullets) {
				if(hitBullet.selectedTags == Bullet.TargetTags.OnlyPlayer || hitBullet.selectedTags == Bullet.TargetTags.PlayerAndProps) {
					Destroy(hit.gameObject);
				}
			}

			if(blockedBullets == BlockedBulletTypes.PlayerBullets || blockedBullets == BlockedBulletTypes.AllBullets) {
				if(hitBullet.selectedTags == Bullet.TargetTags.OnlyEnemy || hitBullet.selectedTags == Bullet.TargetTags.EnemyAndProps) {
					Destroy(hit.gameObject);
				}
			}
		}
	}

	private IEnumerator FadeAlpha (float startAlpha, float endAlpha, float fadeSpeed) {
		Color tempCol = ren.material.GetColor(materialAlphaProperty);
		Color targetCol = ren.material.GetColor(materialAlphaProperty);

		tempCol.a = startAlpha;
		targetCol.a = endAlpha;

		if(debugThis) Debug.Log("Beginning Shield fade");

		ren.material.SetColor(materialAlphaProperty, tempCol);

		// The lerp approaches the end alpha without reaching it, so the loop stops within 0.001
		// and the exact value is set afterward; e.g. fadeSpeed 10 at 60 fps closes a sixth of the
		// gap each frame.
		while(Mathf.Abs(tempCol.a - endAlpha) > 0.001f) {
			tempCol = Color.Lerp(tempCol, targetCol, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * fadeSpeed);

			ren.material.SetColor(materialAlphaProperty, tempCol);

			yield return null;
		}

		tempCol.a = endAlpha;

		ren.material.SetColor(materialAlphaProperty, tempCol);

		if(debugThis) Debug.Log("Ending Shield fade");

		yield return null;
	}
}
}
