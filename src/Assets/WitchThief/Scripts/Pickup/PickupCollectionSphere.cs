using UnityEngine;

namespace WitchThief
{
	/// <summary>
	/// Trigger sphere that, on contact, collects pickups at once or pulls them in.
	/// </summary>
	public class PickupCollectionSphere : WitchThiefBehaviour
	{
		[SerializeField] // If the pickup should be instantly collected or gradually sucked in.
		[Tooltip("Should the pickups be instantly collected? Or told to draw into the player?")]
		private bool instantCollect;

		[SerializeField] // How long to wait before the pickups start being put towards the player.
		[Tooltip("How much time will wait before the pickup command is issued.")]
		private float pickupDelay;

		/// <summary>
		/// Unlike Pickup, this adds both components without checking for existing ones.
		/// </summary>
		private void Reset () 
		{
			transform.gameObject.AddComponent<Rigidbody> ();
			rb.isKinematic = true;
			rb.useGravity = true;
			transform.gameObject.AddComponent<SphereCollider> ();
			sphereCol.isTrigger = true;
			sphereCol.radius = 1;
		}

		private void OnTriggerEnter(Collider col)
		{
			// The tag alone isn't enough; the Pickup component must also be present.
			if (col.CompareTag ("Pickup") && col.GetComponent<Pickup>()) {

				if (instantCollect) {
					col.GetComponent<Pickup> ().PickedUp ();
				} else {
					col.GetComponent <Pickup> ().ForceCollect ();
				}
			}
		}
	}
}
