/*
 * Runs a timed spell: starting it, immediately by default, sets spellActive, starts a coroutine
 * counting scaled time to spellDuration, shakes the camera and shows the title card. EndSpell then
 * clears the flag, spawns a bullet sweeper that lives spellLife seconds, and destroys this object
 * after that same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace WitchThief {
	public class Spell : WitchThiefBehaviour
	{
		[Header("Spell Variables")]
		[Tooltip("Should the spell start as soon as it comes into being?")]
		public bool startImmediately = true;
		[Tooltip("How long the spell runs for.")]
		public float spellDuration = 3;
		[Tooltip("How lives for after it dies.")]
		public float spellLife = 2;
		[Tooltip("A bullet sweeper to clean up any lose bullets at the end.")]
		public GameObject bulletSweeper;

		public string spellTitle = "Spell Title";
		public string spellSubTitle = "Spell Subtitle";
		public string spellType = "Spell Card";

		private GameObject go;
		private BulletSphericalSweeper bs;

		void Start(){
			if (startImmediately) {
				StartSpell ();
			}
		}
			
		protected virtual void StartSpell(){
			spellActive = true;

			// Do spell run timer.
			StartCoroutine(SpellLength());

			// Do ration shake.
			camRig.CamShake (spellDuration + 1, 0.03f, 0.3f);

			// Spell card UI
			guiManager.gameUI.DisplayTitle ("SPELLSandPATTERNS/"+spellTitle, "SPELLSandPATTERNS/"+spellSubTitle, "SPELLSandPATTERNS/"+spellType, 2);
		}

		protected bool spellActive;
		IEnumerator SpellLength () 
		{
			float t = 0;
			// With gameTimeScalar 0.5, a 3 second spellDuration lasts about 6 real seconds; at 0
			// it never ends.
			while (t <= spellDuration) {
				// Time.
				t += Time.deltaTime * gameTimeScalar;
				yield return null;
			}

			// End the spell then
			EndSpell ();

			yield return null;
		}
			
		protected virtual void EndSpell(){
			spellActive = false;

			// Spawn bullet sweeper and remove rest of gameobject.
			go = Instantiate (bulletSweeper, transform.position, transform.rotation) as GameObject;
			// The bulletSweeper prefab needs a BulletSphericalSweeper component, or the settings
			// below fail on null.
			bs = go.GetComponent<BulletSphericalSweeper> ();

			bs.growSpeed = 100;
			bs.lifeTime = spellLife;

			// Remove gameobject after a delay to remove it properly.
			Destroy(gameObject, spellLife);
		}
	}
}
