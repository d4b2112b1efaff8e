using UnityEngine;

namespace WitchThief
{
    public class RandomSoundClipOnStart : WitchThiefBehaviour
    {
        public float pitchAdjustmentRange;
        public AudioClip[] clips;
        private int randomIndex;
        private AudioSource targetSource;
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
            targetSource = GetComponent<AudioSource>();
            randomIndex = UnityEngine.Random.Range(0, clips.Length);
            targetSource.pitch += UnityEngine.Random.Range(-pitchAdjustmentRange, pitchAdjustmentRange);
            targetSource.clip = clips[randomIndex];
            targetSource.Play();
        }
    }
}
