using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Hides objects (roofs, walls) while the viewer is inside this trigger zone: the player while playing,
    /// the screenshot camera in screenshot mode, which has no collider and is checked by hand.
    /// </summary>
    public class DisableZones : WitchThiefBehaviour
    {
        [Tooltip("The objects hidden while the viewer is inside this zone.")]
        public GameObject[] disabledObjects;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                SetObjectsActive(false);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                SetObjectsActive(true);
            }
        }

        public void ManualZoneCheck()
        {
            SetObjectsActive(!col.bounds.Contains(screenshotCamera.transform.position));
        }

        void SetObjectsActive(bool newState)
        {
            foreach (GameObject go in disabledObjects)
            {
                go.SetActive(newState);
            }
        }
    }
}
