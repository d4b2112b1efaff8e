/*
 * Central audio hub for the game. It keeps one persistent instance, lazily loads the shared mixer,
 * and builds three pools of cloned AudioSources (bullet, general SFX and beam) when it starts.
 * Callers pass a template AudioSource; the Play methods copy its clip, pitch, mixer group and
 * distances onto the first idle pooled source and play it there, so one template can sound several
 * times at once. Grunts and gasps go through the SFX pool behind per-call countdown timers, and
 * Update resets the gasp count on a fixed window. ClearAudioFX stops player sounds and every
 * pooled source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace WitchThief
{
    public class AudioController : WitchThiefBehaviour
    {
        static AudioMixer _audioMix;
        /// <summary>
        /// Loaded from Resources on first read and cached; the setter replaces the cached mixer,
        /// and assigning null makes the next read load it again.
        /// </summary>
        public static AudioMixer audioMix
        {
            get
            {
                if (_audioMix == null)
                {
                    _audioMix = Resources.Load("GameMixer", typeof(AudioMixer)) as AudioMixer;
                }
                return _audioMix;
            }
            set { _audioMix = value; }
        }
        /// <summary>
        /// Static base levels shared by every caller without needing an instance; master sits at 0
        /// and the rest are negative.
        /// </summary>
        public static float volAmbienceBase = -15f;
        public static float volMusicBase = -15f;
        public static float volSfxBase = -10f;
        public static float volMasterBase = 0f;
        public static float volUiBase = -10f;
        public static float volVoicesBase = -18f;

        /// <summary>
        /// Filled in Start by cloning templates, so any array set in the Inspector is replaced.
        /// </summary>
        public AudioSource[] bulletSources;
        public AudioSource[] SFXSources;
        public AudioSource[] BeamSources;
        public AudioSource BeamPlayer;

        [Header("Global Audio")]
        public AudioSource ambienceSource;
        public AudioSource stageMusic;
        public AudioSource bossMusic;

        [Header("UI Sounds")]
        public AudioSource uiConvoBlip;
        public AudioSource uiMenuClick;
        public AudioSource uiMenuNegativeClick;
        public AudioSource uiMenuElementChange;

        [Header("Player Character Sounds")]
        public AudioSource pcDie_Witch;
        public AudioSource pcRevive_Witch;
        public AudioSource pcCastSpellGeneric;
        public AudioSource pcTravelWind;
        public AudioSource pcChangeDirection;
        public AudioSource pcDodgeStart;
        public AudioSource pcDodgeLoop;
        public AudioSource pcDodgeEnd;
        public AudioSource pcGasp;
        public AudioClip[] gasps;
        /// <summary>
        /// Gasp throttling: gaspTimer spaces single gasps, while gaspCount caps how many play
        /// before Update resets it every gaspMaxSpace seconds of scaled time.
        /// </summary>
        private float gaspSpacing = 0.55f;
        private float gaspTimer;
        private int gaspMaxCount = 8;
        private float gaspMaxTimer, gaspMaxSpace = 1.5f;
        private int gaspCount;

        [Header("Game SFX")]
        public AudioSource sfx_BossSpellShout;
        [Header("Game SFX")]
        public AudioSource sfx_BossSpellShoutMale;
        public AudioSource sfx_PlayerSpellShout;
        public AudioSource sfx_EmoteConfused, sfx_EmoteHappy, sfx_EmoteDisgruntled, sfx_EmoteSad, sfx_EmoteSnarky, sfx_EmoteTch;
        public AudioSource sfx_PainGruntFemale, sfx_PainGruntMale;
        public AudioClip[] painGruntsFemale;
        public AudioClip[] painGruntsMale;
        /// <summary>
        /// One timer serves both male and female grunts, so a male grunt also delays the next
        /// female grunt.
        /// </summary>
        private float gruntSpacing = 0.55f;
        private float gruntTimer;


        public AudioSource sfx_BattleEndChime;
        public AudioSource sfx_BattleStartChime;
        public AudioSource sfx_BossStageBeat;

        public AudioSource sfx_BulletStart;
        /// <summary>
        /// Pool sizes are read only in Start; changing them afterwards does not resize the arrays,
        /// and PlayBeamSFX loops to maxBeamSounds, so that value must not exceed
        /// BeamSources.Length.
        /// </summary>
        public int maxBulletSounds = 32;
        public int maxSFXSounds = 32;
        public int maxBeamSounds = 16;
        public AudioSource sfx_BulletPop;
        public AudioSource sfx_BeamLoop;
        public AudioSource sfx_IronFenceDrop;
        public AudioSource sfx_IronFenceRaise;
        public AudioSource sfx_GateOpen;
        public AudioSource sfx_PowerupDrop;
        public AudioSource sfx_PowerupCollect;
        public AudioSource sfx_SummonEnd;
        public AudioSource sfx_SummonLoop;
        public AudioSource sfx_enemyHit;
        public AudioSource sfx_enemyDeath;

        [Header("Spell Shouts")]
        public AudioClip ssAngel01;
        public AudioClip ssAngel02;
        public AudioClip ssAngel03;
        public AudioClip ssBishopA01;
        public AudioClip ssBishopA02;
        public AudioClip ssBishopA03;
        public AudioClip ssBishopB01;
        public AudioClip ssBishopB02;
        public AudioClip ssBishopB03;
        public AudioClip ssBishopB04;
        public AudioClip ssBishopB05;
        public AudioClip ssDollMakerA01;
        public AudioClip ssDollMakerA02;
        public AudioClip ssDollMakerA03;
        public AudioClip ssDollMakerA04;
        public AudioClip ssDollMakerB01;
        public AudioClip ssDollMakerB02;
        public AudioClip ssDollMakerB03;
        public AudioClip ssDollMakerB04;
        public AudioClip ssDollMakerB05;
        public AudioClip ssGBook01;
        public AudioClip ssGBook02;
        public AudioClip ssGBook03;
        public AudioClip ssGBook04;
        public AudioClip ssGBook05;
        public AudioClip ssGDoll01;
        public AudioClip ssGDoll02;
        public AudioClip ssGDoll03;
        public AudioClip ssGDoll04;
        public AudioClip ssGDoll05;
        public AudioClip ssSwordA01;
        public AudioClip ssSwordA02;
        public AudioClip ssSwordA03;
        public AudioClip ssSwordB01;
        public AudioClip ssSwordB02;
        public AudioClip ssSwordB03;
        public AudioClip ssSwordB04;
        public AudioClip ssSwordB05;
        public AudioClip ssWolf01;
        public AudioClip ssWolf02;
        public AudioClip ssWolf03;
        [Header("Bomb Spells")]
        public AudioClip ssBombWitch;
        [Header("Bomb Spells")]
        public AudioClip ssBombWizard;
        [Header("Bomb Spells")]
        public AudioClip ssBombSword;
        [Header("Bomb Spells")]
        public AudioClip ssBombDoll;


        /// <summary>
        /// If no audioController is set yet, this instance becomes it; otherwise its GameObject is
        /// destroyed. DontDestroyOnLoad keeps it alive across scene loads.
        /// </summary>
        void Start()
        {
            DontDestroyOnLoad(this);
            if (audioController == null)
            {
                audioController = this;
            }
            else
            {
                Debug.Log("Duplicate audioController. Deleting duplicate.");
                Destroy(gameObject);
            }

            // Each clone copies its template's settings (clip, mixer group, distances) and shares
            // the template's parent, so a PlaySFX call only has to overwrite the fields it
            // changes.
            bulletSources = new AudioSource[maxBulletSounds];
            for (int iterator = 0; iterator < maxBulletSounds; iterator++)
            {
                bulletSources[iterator] = Instantiate(sfx_BulletStart, sfx_BulletStart.transform.parent);
                bulletSources[iterator].name = "bulletSource: " + iterator;
            }

            SFXSources = new AudioSource[maxSFXSounds];
            for (int iterator = 0; iterator < maxSFXSounds; iterator++)
            {
                SFXSources[iterator] = Instantiate(sfx_BattleStartChime, sfx_BattleStartChime.transform.parent);
                SFXSources[iterator].name = "sfxSource: " + iterator;
            }

            BeamSources = new AudioSource[maxBeamSounds];
            for (int iterator = 0; iterator < maxBeamSounds; iterator++)
            {
                BeamSources[iterator] = Instantiate(sfx_BeamLoop, sfx_BeamLoop.transform.parent);
                BeamSources[iterator].name = "BeamSource: " + iterator;
            }
        }

        /// <summary>
        /// Counts gaspMaxTimer down by gameTimeScalar-scaled time and, once it reaches zero,
        /// refills it to gaspMaxSpace and clears gaspCount; with 1.5 and a cap of 8, no more than 8
        /// gasps play per 1.5-second window.
        /// </summary>
        public void Update()
        {
            if (gaspMaxTimer <= 0)
            {
                gaspMaxTimer = gaspMaxSpace;
                gaspCount = 0;
            }
            else
            {
                gaspMaxTimer -= Time.deltaTime * gameTimeScalar;
            }
        }

        /// <summary>
        /// Fire-and-forget: starts a coroutine, so the fade continues over later frames and several
        /// fades can run on the same source together.
        /// </summary>
        public void FadeAudioIn(AudioSource targetSource, float targetIntensity, float fadeSpeed)
        {
            StartCoroutine(FadingAudio(targetSource, targetIntensity, fadeSpeed));
        }

        /// <summary>
        /// Eases the volume toward the target by a fraction each frame. With volume 0, target 1,
        /// fadeSpeed 1 and a scaled frame time of 0.02, the volume goes to 0.02, then 0.0396,
        /// closing 2% of the remaining gap each frame.
        /// </summary>
        IEnumerator FadingAudio(AudioSource targetSource, float targetIntensity, float fadeSpeed)
        {
            float currentIntensity = targetSource.volume;

            // Stops only once the volume is within 0.01 of the target; while gameTimeScalar is 0
            // the volume does not move and the loop keeps waiting.
            while (currentIntensity <= targetIntensity - 0.01f || currentIntensity >= targetIntensity + 0.01f)
            {
                currentIntensity = Mathf.Lerp(currentIntensity, targetIntensity, Time.deltaTime * gameTimeScalar * fadeSpeed);
                targetSource.volume = currentIntensity;
                yield return null;
            }
            yield return null;
        }

        public void PlayDeathSound()
        {
            pcDie_Witch.Play();
        }

        public void PlayReviveSound()
        {
            pcRevive_Witch.Play();
        }

        /// <summary>
        /// Plays on the first idle source in the SFX pool. For 3D it makes the sound fully spatial
        /// and moves the source to sfxPosition's current position once, so the sound does not
        /// follow later movement.
        /// </summary>
        public void PlaySFX(AudioSource sfx, bool is3D, Transform sfxPosition, float pitchRange = 0f)
        {
            if (SFXSources.Length <= 0)
            {
                return;
            }

            foreach (AudioSource sfxAvailable in SFXSources)
            {
                // A null slot ends the search at once, so idle sources after it are never used.
                if (sfxAvailable == null)
                {
                    return;
                }

                if (sfxAvailable.isPlaying == false)
                {
                    sfxAvailable.clip = sfx.clip;
                    // Random offset around the template pitch: pitch 1 with pitchRange 0.1 gives
                    // 0.9 to 1.1; a range of 0 keeps the template pitch.
                    sfxAvailable.pitch = sfx.pitch + UnityEngine.Random.Range(-pitchRange, pitchRange);
                    sfxAvailable.outputAudioMixerGroup = sfx.outputAudioMixerGroup;
                    sfxAvailable.minDistance = sfx.minDistance;
                    sfxAvailable.maxDistance = sfx.maxDistance;

                    if (is3D == true)
                    {
                        sfxAvailable.spatialBlend = 1f;
                        sfxAvailable.transform.position = sfxPosition.position;
                    }
                    else
                    {
                        sfxAvailable.spatialBlend = 0f;
                    }
                    sfxAvailable.Play();
                    return;
                }
            }
            // All pooled sources are busy, so the request is dropped, not queued.
            if (debugThis == true)
            {
                Debug.Log("Normal Sound Effect requested but over the limit.");
            }
        }

        /// <summary>
        /// 2D-only variant: spatialBlend 0, so the pooled source's position does not matter.
        /// </summary>
        public void PlaySFX(AudioSource sfx, float pitchRange = 0f)
        {
            if (SFXSources.Length <= 0)
            {
                return;
            }

            foreach (AudioSource sfxAvailable in SFXSources)
            {
                if (sfxAvailable == null)
                {
                    return;
                }

                if (sfxAvailable.isPlaying == false)
                {
                    sfxAvailable.clip = sfx.clip;
                    sfxAvailable.spatialBlend = 0f;
                    sfxAvailable.pitch = sfx.pitch + UnityEngine.Random.Range(-pitchRange, pitchRange);
                    sfxAvailable.outputAudioMixerGroup = sfx.outputAudioMixerGroup;
                    sfxAvailable.minDistance = sfx.minDistance;
                    sfxAvailable.maxDistance = sfx.maxDistance;
                    sfxAvailable.Play();
                    return;
                }
            }
            if (debugThis == true)
            {
                Debug.Log("Normal Sound Effect requested but over the limit.");
            }
        }

        /// <summary>
        /// Same as the 2D variant, but the clip comes from customClip while the template supplies
        /// only the pitch, mixer group and distances.
        /// </summary>
        public void PlaySFX(AudioSource sfx, float pitchRange, AudioClip customClip)
        {
            if (SFXSources.Length <= 0)
            {
                return;
            }

            foreach (AudioSource sfxAvailable in SFXSources)
            {
                if (sfxAvailable == null)
                {
                    return;
                }

                if (sfxAvailable.isPlaying == false)
                {
                    sfxAvailable.clip = customClip;
                    sfxAvailable.spatialBlend = 0f;
                    sfxAvailable.pitch = sfx.pitch + UnityEngine.Random.Range(-pitchRange, pitchRange);
                    sfxAvailable.outputAudioMixerGroup = sfx.outputAudioMixerGroup;
                    sfxAvailable.minDistance = sfx.minDistance;
                    sfxAvailable.maxDistance = sfx.maxDistance;
                    sfxAvailable.Play();
                    return;
                }
            }
            if (debugThis == true)
            {
                Debug.Log("Normal Sound Effect requested but over the limit.");
            }
        }

        /// <summary>
        /// Must be run with StartCoroutine. The delay counts plain Time.deltaTime, not
        /// gameTimeScalar, so it still runs out while game time is scaled down.
        /// </summary>
        public IEnumerator PlaySFXDelay(AudioSource sfx, float pitchRange, AudioClip customClip, float delay = 1f)
        {
            float t = delay;
            while (t > 0)
            {
                t -= Time.deltaTime;
                yield return null;
            }

            PlaySFX(sfx, pitchRange, customClip);

            yield return null;
        }

        /// <summary>
        /// Same routine as the 3D PlaySFX but drawing from the bullet pool, so heavy bullet fire
        /// cannot use up the general SFX sources.
        /// </summary>
        public void PlayBulletSFX(AudioSource sfx, bool is3D, Transform sfxPosition, float pitchRange)
        {
            if (bulletSources.Length <= 0)
            {
                return;
            }

            foreach (AudioSource sfxAvailable in bulletSources)
            {
                if (sfxAvailable == null)
                {
                    return;
                }

                if (sfxAvailable.isPlaying == false)
                {
                    sfxAvailable.clip = sfx.clip;
                    sfxAvailable.pitch = sfx.pitch + UnityEngine.Random.Range(-pitchRange, pitchRange);
                    sfxAvailable.outputAudioMixerGroup = sfx.outputAudioMixerGroup;
                    sfxAvailable.minDistance = sfx.minDistance;
                    sfxAvailable.maxDistance = sfx.maxDistance;

                    if (is3D == true)
                    {
                        sfxAvailable.spatialBlend = 1f;
                        sfxAvailable.transform.position = sfxPosition.position;
                    }
                    else
                    {
                        sfxAvailable.spatialBlend = 0f;
                    }
                    sfxAvailable.Play();
                    return;
                }
            }
            if (debugThis == true)
            {
                Debug.Log("Bullet sound effect requested but over the limit.");
            }
        }

        /// <summary>
        /// 2D bullet variant; the random pitch is set just after Play starts the source.
        /// </summary>
        public void PlayBulletSFX(AudioSource sfx, float pitchRange)
        {
            if (bulletSources.Length <= 0)
            {
                return;
            }

            foreach (AudioSource sfxAvailable in bulletSources)
            {
                if (sfxAvailable == null)
                {
                    return;
                }

                if (sfxAvailable.isPlaying == false)
                {
                    sfxAvailable.clip = sfx.clip;
                    sfxAvailable.spatialBlend = 0f;
                    sfxAvailable.outputAudioMixerGroup = sfx.outputAudioMixerGroup;
                    sfxAvailable.minDistance = sfx.minDistance;
                    sfxAvailable.maxDistance = sfx.maxDistance;
                    sfxAvailable.Play();
                    sfxAvailable.pitch = sfx.pitch + UnityEngine.Random.Range(-pitchRange, pitchRange);
                    return;
                }
            }
            if (debugThis == true)
            {
                Debug.Log("Bullet sound effect requested but over the limit.");
            }
        }

        /// <summary>
        /// Plays only when gruntTimer has dropped below zero; every other call lowers it by the
        /// current frame's deltaTime. The timer starts at 0, so the first call only decrements and
        /// the second plays. Spacing 0.55 at about 0.0167 s per call means roughly 33 more calls
        /// before the next grunt.
        /// </summary>
        public void PlayGruntSFX(bool isMale)
        {
            if (isMale == true)
            {
                if (gruntTimer < 0)
                {
                    gruntTimer = gruntSpacing;
                    // The chosen clip is written onto the template source, which PlaySFX then
                    // copies to a pooled source; an empty clip array makes this index out of
                    // range.
                    sfx_PainGruntMale.clip = painGruntsMale[UnityEngine.Random.Range(0, painGruntsMale.Length)];
                    PlaySFX(sfx_PainGruntMale, 0);
                }
                else
                {
                    gruntTimer -= Time.deltaTime;
                }
            }
            else
            {
                if (gruntTimer < 0)
                {
                    gruntTimer = gruntSpacing;
                    sfx_PainGruntFemale.clip = painGruntsFemale[UnityEngine.Random.Range(0, painGruntsFemale.Length)];
                    PlaySFX(sfx_PainGruntFemale, 0);
                }
                else
                {
                    gruntTimer -= Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Uses the same countdown as grunts, plus gaspCount, which blocks all gasps once it
        /// reaches gaspMaxCount until Update clears it.
        /// </summary>
        public void PlayGaspSFX()
        {
            if (gaspCount >= gaspMaxCount)
            {
                return;
            }

            if (gaspTimer < 0)
            {
                gaspTimer = gaspSpacing;
                pcGasp.clip = gasps[UnityEngine.Random.Range(0, gasps.Length)];
                PlaySFX(pcGasp, 0);
                gaspCount++;
            }
            else
            {
                gaspTimer -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Starts the first idle beam source looping in full 3D and returns its index for later
        /// StopBeamSFX and PositionBeamSFX calls. It returns 999 when every source is busy, and 999
        /// is not a valid index for those methods.
        /// </summary>
        public int PlayBeamSFX()
        {
            int index = 999;
            for (int iterator = 0; iterator < maxBeamSounds; iterator++)
            {
                if(BeamSources[iterator].isPlaying == false)
                {
                    index = iterator;
                    BeamSources[iterator].Play();
                    BeamSources[iterator].loop = true;
                    BeamSources[iterator].spatialBlend = 1f;
                    return index;
                }
            }
            return index;
        }

        /// <summary>
        /// The index must come from PlayBeamSFX; this only stops the source, so the slot becomes
        /// idle and can be handed out again.
        /// </summary>
        public void StopBeamSFX(int index)
        {
            BeamSources[index].Stop();
        }

        public void PositionBeamSFX(int index, Vector3 newPos)
        {
            BeamSources[index].transform.position = newPos;
        }

        /// <summary>
        /// The player's beam uses its own source, outside the beam pool, and plays whatever clip
        /// BeamPlayer holds.
        /// </summary>
        public void PlayPlayerBeamSFX()
        {
            Debug.Log("Player Beam SFX Begin");
            BeamPlayer.Play();
            BeamPlayer.loop = true;
            BeamPlayer.spatialBlend = 1f;
        }
        public void StopPlayerBeamSFX()
        {
            Debug.Log("Player Beam SFX Stopped");
            BeamPlayer.Stop();
        }

        public void PositionPlayerBeamSFX(Vector3 newPos)
        {
            BeamPlayer.transform.position = newPos;
        }

        /// <summary>
        /// Music, ambience, UI sources and BeamPlayer are left running. The pools must already be
        /// built by Start, because a null array or entry here would throw.
        /// </summary>
        public void ClearAudioFX()
        {
            pcCastSpellGeneric.Stop();
            pcTravelWind.Stop();
            pcChangeDirection.Stop();
            pcDodgeStart.Stop();
            pcDodgeLoop.Stop();
            pcDodgeEnd.Stop();
            pcGasp.Stop();
            foreach (AudioSource source in bulletSources)
            {
                source.Stop();
            }
            foreach(AudioSource source in BeamSources)
            {
                source.Stop();
            }
            foreach(AudioSource source in SFXSources)
            {
                source.Stop();
            }
        }

    }
}
