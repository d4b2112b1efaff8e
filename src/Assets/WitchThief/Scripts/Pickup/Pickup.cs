using UnityEngine;

namespace WitchThief
{
	// Spawned pickup object for collecting.
	public class Pickup : WitchThiefBehaviour
	{	
		[Header("Base Pickup Variables")]
		[Tooltip("How much score you gain for getting this pickup")]
		public int pickupScoreValue;
		[Tooltip("How close you have to be to have the  pickup suck in towards you.")]
		public float suctionDistance = 10;
		[Tooltip("How quickly it will move when drawing in!")]
		public float moveSpeed = 8;
		[SerializeField] [Tooltip("The score prefab to spawn and represent in game")]
		private ScorePopup scorePopup;

		[Tooltip("How close you must be for the collection to occur.")]
		public float collectionDistance = 0.4f;
		[Tooltip("How much velocity should this have when spawning? Leave at 0 to not move at all")]
		public float maxStartVelocity = 2;
		[Tooltip("If True, moving away from the object will allow it to break away and stop sucking in")]
		public bool suctionBreakaway;
		[Tooltip("How long should the pickup live for?")]
		public float pickupLife = 10;
		[Tooltip("The effect spawned when collecting the pickup")]
		public GameObject CollectSoundEffect;

		[Header("Pickup Pip Variables")]
		// UI Pip variables.
		[Tooltip("The sprite for the UI pip that will display, leave blank to not show any sprite.")]
		public Sprite pipSprite;
		[Tooltip("The colour tint applied to the UI pip")]
		public Color pipTargetColour;
		[Tooltip("Multiplier for the size of the UI pip")]
		public float pipSize = 1;
		[Tooltip("If true, will create a pip for score")]
		public bool scorePip;

		[Tooltip("If true, will ignore things that force pickups to be collected, like room sweeps.")]
		public bool IgnoreForceCollect;

		[Tooltip("If true, the pickup will shrink and pop when it is too small.")]
		public bool pickupFadesOut;

		[Tooltip("The container that holds all the game art.")]
		public GameObject artContainer;
		[Tooltip("The effect spawned when the pickup dies..")]
		public GameObject vfxBubblePop;
		[Tooltip("This curve controls where during its life the multiplier to scale the pickup will have.")]
		public AnimationCurve shrinkCurve;
		private Vector3 newScale;
		private Vector3 scaleTarget;
		private float pickupLifeCurrent;
		private float pickupScaleModifier;

		private Vector3 playerDir;
		// Collision check.
		private Vector3 lastPos;
		private Vector3 startPos;
		private float vel;

		// Time alive so can prevent immediate collection.
		private float spawnInvincibility = 0.75f;
		private float spawnTime;

		private bool drawIn;
		private float gravity = 1;

		private ScorePopup spawnedScorePopup;

		public bool crystalPickup;
		public bool powerupPickup;

		// PHYSICS ENGINE
		// Ensure the spinner will not pass through things.
		// sort out the nativeto old cast issue caused by the unity 2018 update
		public LayerMask collisionMask = (LayerMask)9;

		// Grid ground check ray.
		RaycastHit gravityRay;

		RaycastHit linecastHit;

		/// <summary>
		/// Unity runs Reset when the component is added in the editor. A kinematic body with no
		/// gravity and a trigger sphere are added only if missing, and the tag is forced to
		/// "Pickup" so collection spheres can find it.
		/// </summary>
		void Reset () 
		{
			if (!transform.GetComponent<Rigidbody> ()) {
				transform.gameObject.AddComponent<Rigidbody> ();
				rb.isKinematic = true;
				rb.useGravity = false;
			}
			if (!transform.GetComponent<Collider> ()) {
				transform.gameObject.AddComponent<SphereCollider> ();
				sphereCol.isTrigger = true;
				// The trigger radius is half the suction distance, so the default of 10 gives a
				// radius of 5.
				sphereCol.radius = suctionDistance / 2;
			}
			gameObject.tag = "Pickup";
		}


		// Setup tasks that require other scripts to be executed first.
		protected virtual void Start () 
		{
			// Prevent incorrect tagging in base.
			gameObject.tag = "Pickup";

			// Used to prevent pickups that fall into the pit from draining health from the player.
			startPos = pos;

			// Seeded here so the first snap-back has a valid position to return to.
			lastPos = pos;

			scaleTarget = Vector3.one * 0.01f;
			newScale = Vector3.one;

			sphereCol.radius = suctionDistance / 2;

			// Min keeps the lower bound from passing the upper one. A max of 2 rolls between 0.1
			// and 2. A max of 0 rolls 0, so the pickup never flings.
			vel = Random.Range (Mathf.Min (0.1f, maxStartVelocity), maxStartVelocity);

			// Set initial spawn time.
			spawnTime = Time.time;
		}

		// Capture logic, movement and setup.
		protected virtual void Update () 
		{
			// Apply start velocity for the object if it has one.
			if (vel > 0) {
				// Speed drops by 5 per scaled second, so a start speed of 2 lasts about 0.4
				// seconds.
				transform.Translate (0, 0, vel * (Time.deltaTime * gameTimeScalar * 5));
				// reduce starting velocity.
				vel -= Time.deltaTime * gameTimeScalar * 5;

				// Keep the spinner on the ground to prevent it bouncing into walls.
				// Check for walls
				if (Physics.Linecast ((startPos + Vector3.up), (pos + Vector3.up), out linecastHit, (int)collisionMask, QueryTriggerInteraction.Ignore)) {
					if (linecastHit.collider.CompareTag ("LevelGeo") || linecastHit.collider.CompareTag ("Ground")) {
						// Move back into position
						pos = lastPos;
						vel = 0;
					}
				}
				// Check for door/pit
				if (!Physics.Raycast((pos + Vector3.up), Vector3.down, 3)) {
					// Move back into position to prevent falling through ground
					pos = lastPos;
					vel = 0;
				}
			}

			// Check if player is in distance yet. Waits for if it has spawn protection to occur.
			if (!drawIn) {
				// Suction needs both range and the 0.75 second spawn grace.
				if (Vector3.Distance (pos, thePlayer.pos) <= suctionDistance && Time.time > (spawnTime + spawnInvincibility)) {
					// Pickup is now close enough to drag in.
					drawIn = true;
				}
			} else if (suctionBreakaway) {
				// If you can break away and are drawing in already.
				if (Vector3.Distance (pos, thePlayer.pos) >= suctionDistance) {
					// Pickup breaks free .
					drawIn = false;
				}
			}
			// Drop obj down
			if (!Physics.Raycast ((pos + Vector3.up), Vector3.down, out gravityRay, 1.5f)) {
				// This drops a whole unit each frame, not scaled by time, whenever there is no
				// ground within 1.5 units below.
				transform.Translate (0, -gravity, 0);
			}

			// If it is being pulled in, let it do that.
			if (drawIn) {
				// flatten direction.
				playerDir = SuperBehaviour.Flatten(thePlayer.pos - pos).normalized;

				// Look at player!
				fwd = Vector3.Lerp(fwd, playerDir, Time.deltaTime * gameTimeScalar);

				// Move towards player.
				transform.position = pos + playerDir * (Time.deltaTime * gameTimeScalar) * moveSpeed;

				// Accelerate the drawin if not breaking away.
				if (!suctionBreakaway) {
					// This has no cap and is not scaled by gameTimeScalar, so a long pull keeps
					// speeding up.
					moveSpeed += Time.deltaTime * 1.5f;
				}
			}

			// Check if close enough to 'collect'
			if (Time.time > (spawnTime + spawnInvincibility) && Vector3.Distance (pos, thePlayer.pos) <= collectionDistance) {
				// Pickup!
				PickedUp ();
            }

			// Delete if y pos too low.
			if (pos.y <= -250) {
				Destroy (gameObject);
			}

			if(pickupFadesOut && !drawIn)
            {
				// This is the elapsed fraction of life, so a pickupLife of 10 reaches 1 after 10
				// scaled seconds. It pauses while the pickup is being drawn in.
				pickupLifeCurrent += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar / pickupLife;
				pickupScaleModifier = shrinkCurve.Evaluate(pickupLifeCurrent);
				newScale = Vector3.one * pickupScaleModifier;
				artContainer.transform.localScale = newScale;

                // The pickup only pops if the curve falls to 0.1 or below. Otherwise it stays at
                // its final scale.
                if (artContainer.transform.localScale.x <= 0.1f)
                {
					PickupDie();
                }
            }
		}

		// Collision fixing.
		private void LateUpdate()
		{
			// apply start velocity for the object
			if (vel > 0) {
				// Only during the fling: any overlap near the raised centre undoes the move and
				// pushes the pickup 0.5 units back toward its spawn point.
				foreach(var hit in Physics.OverlapSphere((pos + Vector3.up),0.25f,(int)collisionMask)){

					// Move back into position.
					pos = lastPos;
					vel = 0;
					Vector3 sep = SuperBehaviour.Flatten (startPos - pos).normalized;
					transform.position = transform.position + (sep * 0.5f);
				}
			}
			// update lastpos
			lastPos = pos;
		}

		// Collection!
		public virtual void PickedUp () {

			// If we're being debugged..
			if (debugThis) {
				// Tell us the results!
				Debug.Log ("Pickup collected!");
			}

			// Run attached soundeffect if we have one.
			if (CollectSoundEffect != null) {
				// Spawn the sound effect.
				Instantiate (CollectSoundEffect, transform.position, transform.rotation);
			}

			// If using steam stats, add to stats for those with pickups to use.
			if(SteamManager.Initialized)
            {
                // Stats are only counted while Steam is initialized.
                if (crystalPickup)
                {
					AchievementManager.IncrementStat(steamStats.stat_CrystalCount);
				}

				if (powerupPickup)
				{
					AchievementManager.IncrementStat(steamStats.stat_PickupCount);
				}

			}
			// Increase score.
			pickupScore += pickupScoreValue;

			// UI pip for something!
			if (scorePip && pipSprite != null) {
				// Pip for extra pickup.
				guiManager.gameUI.PickupPip (guiManager.gameUI.scoreValue.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.scoreValue.GetComponent<RectTransform> ());
			}

			// Remove pickup object!
			Destroy (gameObject);
		}

		// Call for after a room is cleared and all the nearby pickups need to collect into the player.
		public void ForceCollect()
        {
			// Each call multiplies moveSpeed by 5, so repeated sweeps compound.
			if (IgnoreForceCollect)
				return;

			// Start sucking in.
			drawIn = true;
			// Stop hugging the ground.
			moveSpeed = moveSpeed * 5;
		}

		// Called for when the pickup is successfully popped.
		private void PickupDie()
        {
			// Pop vfx!
			Instantiate(vfxBubblePop, pos + Vector3.up, rot);
			// The pop effect is spawned one unit up, and vfxBubblePop must be set.
			Destroy(gameObject);
        }
	}
}
