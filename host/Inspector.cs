// What the Unity editor's inspector shows of the pieces placed with `spawn` (for `show`): each object of a placed piece with
// its position, turn, size, whether it is off, its animator, the shader values of its material, its sound and the mesh its
// particles take the shape of; and the stage
// around them: the camera rig (and the screenshot camera while it is on), time, the player's engaged flag and the music.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using WitchThief;

namespace GameHost
{
    public static class Inspector
    {
        /// <summary>
        /// Roots of the spawned pieces. Unity's overloaded == makes destroyed objects compare equal
        /// to null, so the RemoveAll calls drop them.
        /// </summary>
        static readonly List<GameObject> placed = new List<GameObject>();

        public static void Placed(Object piece)
        {
            placed.RemoveAll(p => p == null);
            // Instantiating a component prefab returns the component, so its GameObject is taken.
            // Any other kind of Object is not recorded.
            GameObject go = piece as GameObject ?? (piece as Component)?.gameObject;
            if (go != null) placed.Add(go);
        }

        public static string Show()
        {
            placed.RemoveAll(p => p == null);
            // With nothing placed, the stage is left out entirely.
            if (placed.Count == 0) return "";
            StringBuilder sb = new StringBuilder();
            CameraControl rig = WitchThiefBehaviour.camRig;
            if (rig != null)
            {
                Camera cam = rig.theCamera.GetComponent<Camera>();
                // The shake value is the camera's local rotation relative to the rig. "off" is
                // added when the camera object is inactive.
                sb.AppendLine("camera: rig " + rig.transform.position + " yaw " + rig.transform.eulerAngles.y.ToString("0") + "  height " + rig.groundOffset.ToString("0.0")
                    + "  fov " + cam.fieldOfView.ToString("0.0") + "  shake " + rig.theCamera.transform.localRotation.eulerAngles + (rig.theCamera.activeSelf ? "" : "  off"));
                ScreenShotCameraControl free = WitchThiefBehaviour.screenshotCamera;
                // The screenshot camera appears only while its object is active.
                if (free != null && free.gameObject.activeSelf)
                    sb.AppendLine("screenshot camera: " + free.transform.position + " turned " + free.transform.eulerAngles + "  fov " + free.GetComponent<Camera>().fieldOfView.ToString("0.0"));
            }
            AudioController audio = WitchThiefBehaviour.audioController;
            sb.AppendLine("time: scale " + Time.timeScale.ToString("0.00") + "  game " + WitchThiefBehaviour.gameTimeScalar.ToString("0.00") + "  engaged " + WitchThiefBehaviour.playerEngaged
                + "  debug lines " + UnityEngine.Host.DebugLinesDrawn);
            if (audio != null)
                sb.AppendLine("music: stage " + Sound(audio.stageMusic) + "  boss " + Sound(audio.bossMusic) + "  ambience " + Sound(audio.ambienceSource));
            foreach (GameObject piece in placed) Describe(sb, piece.transform, "  ");
            return sb.ToString();
        }

        static string Sound(AudioSource s)
        {
            // Prints the clip name, or "none" when there is no clip, followed by the volume to two
            // decimals.
            return (s.clip != null ? s.clip.name : "none") + " " + s.volume.ToString("0.00");
        }

        static void Describe(StringBuilder sb, Transform t, string indent)
        {
            sb.Append(indent + t.name + " " + t.position);
            // Rotation and scale are printed only when they differ from identity and one, which
            // keeps plain objects on short lines.
            if (t.rotation != Quaternion.identity) sb.Append(" turned " + t.eulerAngles);
            if (t.localScale != Vector3.one) sb.Append(" size " + t.localScale);
            if (!t.gameObject.activeSelf) sb.Append(" off");
            // Each renderer adds its hidden and shadows-only flags and then every material value
            // the host reports.
            foreach (Renderer r in t.GetComponents<Renderer>())
            {
                if (!r.enabled) sb.Append(" hidden");
                if (r.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly) sb.Append(" shadows-only");
                foreach (KeyValuePair<string, object> v in UnityEngine.Host.MaterialValues(r)) sb.Append(" " + v.Key + "=" + v.Value);
            }
            if (t.GetComponent<Animator>() is Animator anim) sb.Append(" anim " + UnityEngine.Host.AnimatorState(anim));
            if (t.GetComponent<AudioSource>() is AudioSource audio && audio.clip != null) sb.Append(" sound " + audio.clip.name);
            if (t.GetComponent<ParticleSystem>() is ParticleSystem ps && ps.shape.meshRenderer != null) sb.Append(" shaped as " + ps.shape.meshRenderer.name);
            sb.AppendLine();
            // Children are described depth first, each level indented two more spaces. For
            // example, a piece "A" with child "B" prints "  A …" and then "    B …".
            for (int i = 0; i < t.childCount; i++) Describe(sb, t.GetChild(i), indent + "  ");
        }
    }
}
