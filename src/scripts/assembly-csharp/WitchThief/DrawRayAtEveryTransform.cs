/*
 * Debug aid that caches this transform and all its children at Start. Each frame it draws a green
 * upward line and a blue world-forward segment at every cached transform; children added after
 * Start are not drawn.
 */
using UnityEngine;
using WitchThief;

namespace WitchThief
{
    public class DrawRayAtEveryTransform : WitchThiefBehaviour
    {
        private Transform[] allChildrenTransforms;

        void Start ()
        {
            allChildrenTransforms = this.transform.GetComponentsInChildren<Transform>();
        }

        void Update()
        {
            foreach (Transform t in allChildrenTransforms)
            {
                Debug.DrawLine(t.position, t.position + Vector3.up, Color.green);
                Debug.DrawLine(t.position + Vector3.up, t.position + Vector3.up + Vector3.forward, Color.blue);
            }
        }

    }
}
