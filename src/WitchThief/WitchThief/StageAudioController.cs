/*
 * Gives the shared ambience and stage-music sources this stage's clips when the stage starts, then
 * fades each from silence to full volume through FadeAudioIn. It needs audioController to be
 * assigned before it runs.
 */
using UnityEngine;

namespace WitchThief
{
    public class StageAudioController : WitchThiefBehaviour
    {
        public AudioClip ambientMusic;
        public AudioClip stageMusic;

        // Start is called before the first frame update
        void Start()
        {
            audioController.ambienceSource.clip = ambientMusic;
            audioController.ambienceSource.Play();
            // The volume is zeroed just after Play starts the source, so the fade begins from
            // silence.
            audioController.ambienceSource.volume = 0f;
            audioController.FadeAudioIn(audioController.ambienceSource, 1f, 1f);
            audioController.stageMusic.clip = stageMusic;
            audioController.stageMusic.Play();
            audioController.stageMusic.volume = 0f;
            audioController.FadeAudioIn(audioController.stageMusic, 1f, 1f);
        }
    }
}
