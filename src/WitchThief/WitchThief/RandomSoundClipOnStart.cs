/*
 * Plays a randomly chosen clip from clips on the AudioSource attached to the same GameObject,
 * adding a random pitch offset each time; by default this happens in Start, and Play can be called
 * again later.
 */
using UnityEngine;

namespace WitchThief
{
    public class RandomSoundClipOnStart : WitchThiefBehaviour
    {
        public float pitchAdjustmentRange;
        public AudioClip[] clips;
        private int randomIndex;
        private AudioSource targetSource;
        private float basePitch;
        [SerializeField]
        private bool playOnStart = true;

        void Start()
        {
            if (playOnStart == true)
            {
                Play();
            }
        }

        public void Play()
        {
            // The source and its starting pitch are cached on the first call, so later jitter
            // stays centred on the original pitch instead of building up; this needs an
            // AudioSource on the same GameObject.
            if (targetSource == null)
            {
                targetSource = GetComponent<AudioSource>();
                basePitch = targetSource.pitch;
            }
            // Range with int bounds excludes the upper bound, so every index is valid; an empty
            // clips array makes index 0 out of range.
            randomIndex = UnityEngine.Random.Range(0, clips.Length);
            targetSource.pitch = basePitch + UnityEngine.Random.Range(-pitchAdjustmentRange, pitchAdjustmentRange);
            targetSource.clip = clips[randomIndex];
            targetSource.Play();
        }
    }
}
