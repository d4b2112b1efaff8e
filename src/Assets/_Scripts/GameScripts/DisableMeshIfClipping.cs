/*
 * Hides a set of mesh renderers while the player's camera is within minCamDistance of this object.
 * A repeating coroutine started in OnEnable does the check instead of every frame. Reset fills in
 * default values in the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class DisableMeshIfClipping : WitchThiefBehaviour
    {
        public MeshRenderer[] targetMeshes;
        float distToCam;
        public float minCamDistance = 1f;
        float tempFloat;

        private void Reset()
        {
            targetMeshes = GetComponentsInChildren<MeshRenderer>();
            
            if (targetMeshes.Length > 0)
            {
                // The default threshold is the first mesh's x and z half-extents plus a 0.15
                // margin, rounded to two decimals; extents of 0.5 and 0.42 give 1.07.
                tempFloat = targetMeshes[0].bounds.extents.x + targetMeshes[0].bounds.extents.z + 0.15f;
                tempFloat = Mathf.Round(tempFloat * 100f) / 100f;
                minCamDistance = tempFloat;
            }
        }

        private void OnEnable()
        {
            // Stops any earlier loop so that re-enabling leaves only one check running.
            StopAllCoroutines();
            StartCoroutine(CheckIfClipping());
        }

        private IEnumerator CheckIfClipping()
        {
            // A random start delay of up to one second spreads the checks of many instances over
            // different frames.
            yield return new WaitForSeconds(Random.Range(0f, 1f));

            while (true)
            {
                if (debugThis)
                {
                    Debug.Log("Checking if clipping");
                }

                distToCam = Vector3.Distance(Flatten(this.transform.position), Flatten(camRig.theCamera.transform.position));
                if (distToCam < minCamDistance)
                {
                    SetMeshState(false);
                }
                else
                {
                    SetMeshState(true);
                }


                yield return new WaitForSeconds(0.1f);
                yield return null;
            }
        }

        private void SetMeshState(bool newState)
        {
            foreach (var tempMesh in targetMeshes)
            {
                // Shadow-casting meshes switch to ShadowsOnly instead of being disabled, so their
                // shadow stays while the mesh is hidden; showing them sets On, whatever mode they
                // had before. Meshes with shadows off are simply enabled or disabled.
                if (tempMesh.shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.Off)
                {
                    if (!newState)
                    {
                        tempMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
                    }
                    else if(newState)
                    {
                        tempMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                    }
                }
                else
                {
                    tempMesh.enabled = newState;
                }
            }            
        }
    }
}
