/*
 * Fades out a music or ambience channel and, after a short delay, starts a new clip on it with a
 * fade in. The stage and boss choices share two sources: either choice fades both out, then plays
 * the new clip on the chosen source and stops the other. With newClip null, the fade out still
 * happens and nothing replaces it, which leaves silence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WitchThief;

public class TransitionMusicTrap : Trap
{
    public enum TargetMusicTrack { ambient, stage, boss}

    [Tooltip("The new music track. Leave blank to fade to silence")]
    public AudioClip newClip;
    public bool useCustomClip;
    public TargetMusicTrack selectedMusic;

    /// <summary>
    /// Fade speeds are passed straight to FadeAudioIn. fadeDelay is the wait, in WaitForSeconds
    /// time and not gameTimeScalar, between starting the fade out and swapping the clip.
    /// </summary>
    private float fadeOutSpeed = 10f;
    private float fadeInSpeed = 5;
    private float fadeDelay = 0.25f;

    public override void Activate()
    {
        base.Activate();
        StartCoroutine(ChangeMusic());
    }

    IEnumerator ChangeMusic()
    {
        if (selectedMusic == TargetMusicTrack.ambient)
        {
            // FadeAudioIn with a target of 0 serves as the fade out. The clip swap waits only
            // fadeDelay, not for the fade to reach 0.
            WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.ambienceSource, 0, fadeOutSpeed);
            yield return new WaitForSeconds(fadeDelay);

            if (newClip!= null )
            {
                //don' bother, if we don't actually have a clip we can play
                WitchThiefBehaviour.audioController.ambienceSource.clip = newClip;
                WitchThiefBehaviour.audioController.ambienceSource.Play();
                WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.ambienceSource, 1, fadeInSpeed);
            }


        }
        else if (selectedMusic == TargetMusicTrack.stage)
        {
            WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.stageMusic, 0, fadeOutSpeed);
            WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.bossMusic, 0, fadeOutSpeed);

            yield return new WaitForSeconds(fadeDelay);

            if (newClip != null)
            {
                //don' bother, if we don't actually have a clip we can play
                WitchThiefBehaviour.audioController.stageMusic.clip = newClip;
                WitchThiefBehaviour.audioController.stageMusic.Play();
                // Stopping bossMusic cuts off whatever part of its fade out has not yet finished,
                // so only stageMusic keeps playing.
                WitchThiefBehaviour.audioController.bossMusic.Stop();
                WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.stageMusic, 1, fadeInSpeed);
            }
        }
        else if (selectedMusic == TargetMusicTrack.boss)
        {
            WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.bossMusic, 0, fadeOutSpeed);
            WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.stageMusic, 0, fadeOutSpeed);

            yield return new WaitForSeconds(fadeDelay);

            if (newClip != null)
            {
                //don' bother, if we don't actually have a clip we can play
                WitchThiefBehaviour.audioController.bossMusic.clip = newClip;
                WitchThiefBehaviour.audioController.bossMusic.Play();
                // Mirror of the stage case: stageMusic is stopped outright so only bossMusic keeps
                // playing.
                WitchThiefBehaviour.audioController.stageMusic.Stop();
                WitchThiefBehaviour.audioController.FadeAudioIn(WitchThiefBehaviour.audioController.bossMusic, 1, fadeInSpeed);
            }
        }

        yield return null;
    }
}
