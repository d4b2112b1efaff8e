/*
 * Drives the player character frame by frame. Update runs StateHandler, which copies the global
 * game state into a three-value player state and calls the matching Inactive, Playing or Dead
 * update; it then refreshes animation and audio and clamps the bomb count. While playing, the flow
 * is: advance time and statistics, expire invincibility, read input (move, dodge, fire, bomb,
 * focus, pause), move the CharacterController, run per-character passives, check grazes, and catch
 * falls out of the level. Damage arrives through DealDamage and the contact callbacks and reaches
 * Entity's logic; Die and Revive move the shared currentState between Playing and Dead. Much of
 * the state is shared through statically imported globals such as currentState, gameTimeScalar,
 * camRig, guiManager and audioController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using WitchThief.Options;

namespace WitchThief
{
    using static WitchThiefBehaviour;
    using static SuperBehaviour;

    public class Player : Entity
    {
        #region Attributes
        [Header("Visual Variables")]
        [Tooltip("The primary container of art for the character")]
        public GameObject artContainer;
        [Tooltip("The center point of the art container. Useful for shrinking all of the character.")]
        public Transform artCenterPoint;
        [Tooltip("The primary container of art for the character")]
        public Animator characterArtAnim;
        [Tooltip("The effect played when the player dies")]
        public GameObject onDeathEffect;
        [Tooltip("The effect played when the player revives")]
        public GameObject onReviveEffect;
        [Tooltip("The effect played when the player revives")]
        public GameObject powerUpEffect;
        [Tooltip("The effect played when the player revives")]
        public GameObject powerDownEffect;
        // animation properties
        Vector3 animVel;
        /// <summary>
        /// Target gesture velocity, set from input in PlayerInput. AnimationUpdate eases animVel
        /// toward it and sends the result to the animator's ForwardVel and SideVel parameters.
        /// </summary>
        Vector3 animTargetVel;
        /// <summary>
        /// Smoothed head-IK target. It trails animLookAtTarget, which is either the current point
        /// of interest or a spot 5 units ahead of the player and 2 units up.
        /// </summary>
        Vector3 animLookAtPos;
        Vector3 animLookAtTarget;
        float animUpperBodyWeight;
        float animUpperBodyWeightTarget;
        /// <summary>
        /// Chosen and revalidated by PointOfInterestUpdate; null when nothing qualifies.
        /// </summary>
        PointOfInterest currentPoI;
        AnimatorIKController IKController;
        /// <summary>
        /// Random-idle state. While the character stands still, idleTimer counts down in scaled
        /// time. At zero, a random idleStates entry is cross-faded in and the timer is reset to
        /// idlePlayThreshold (6.5 s). That same countdown then limits how long the idle clip plays
        /// before the movement blend returns.
        /// </summary>
        bool playingIdle;
        float idlePlayThreshold = 6.5f;
        float idleTimer;
        /// <summary>
        /// Animator state names passed straight to anim.CrossFade, so each must exist in that
        /// controller.
        /// </summary>
        string[] idleStates = { "Idle_Crossarms", "Idle_LookAround", "Idle_CheckNails", "Idle_EyeRub", "Idle_FixSleeve", "Idle_Stretch" };
        // audio properties
        float audioMoveStr;
        /// <summary>
        /// Ramp from 0 to 1 that rises while movement input is held and falls otherwise;
        /// AudioUpdate maps it to the wind loop's volume and pitch.
        /// </summary>
        float audioMoveTimer;
        /// <summary>
        /// Captured in Start from the wind source, so the pitch range in AudioUpdate stays relative
        /// to whatever pitch the source was authored with.
        /// </summary>
        float audioWindBasePitch;

        [Header("Hitbox Variables")]
        [Tooltip("The area for that bullets can actually hit")]
        public Collider bulletHitbox;
        /// <summary>
        /// Radius of the sphere CheckForGraze searches around pos for colliders on bulletMask.
        /// </summary>
        float grazeRadius = 2.25f;
        [Tooltip("This is part of the anti CC shunting code")]
        public LayerMask shuntOutMask;
        /// <summary>
        /// Scratch values LateUpdate recomputes for each overlapping collider: the flattened
        /// direction from the player to it, and its distance minus the controller radius plus a 0.1
        /// margin.
        /// </summary>
        Vector3 shuntColDir;
        float shuntDistance;
        public LayerMask bulletMask;

        [Header("Movement Variables")]
        [Tooltip("How quickly you move when pressing a button.")]
        public float moveSpeed;
        [Tooltip("The max speed when not engaged in normal gameplay. Should be fast.")]
        public float travelMoveSpeed;
        [Tooltip("How quickly the player will accelerate up to their max speed.")]
        public float travelAcceleration;
        [Tooltip("The amount of slowdown applied over time whilst you are not inputting. This should cause you to slide a tiny bit when moving making it less janky.")]
        public float movementDrag;
        float moveFalloff = 0.2f;
        [Tooltip("How quickly you fall downwards")]
        public float gravityStrength;
        [Tooltip("How quickly you avatar rotates to new directions")]
        public float avatarRotationSpeed;
        /// <summary>
        /// Raw stick or key input on x and z, before any camera rotation.
        /// </summary>
        Vector3 moveDirectionGlobal;
        /// <summary>
        /// Camera-relative move vector. PlayerInput scales it by finalMoveSpeed, and
        /// UpdatePlayerMovement adds gravity to it and passes it to cc.Move.
        /// </summary>
        Vector3 moveDirectionLocal;
        /// <summary>
        /// Flattened direction the body turns toward when neither focusing, attacking nor bombing:
        /// the lock-on target or the move direction.
        /// </summary>
        Vector3 desiredRot;
        Vector3 lastFrameMoveDir;
        float tempYRot;
        /// <summary>
        /// Current speed cap. Focus, travel mode and dodging each pull it toward their own speed;
        /// it is consumed when PlayerInput multiplies the move vector.
        /// </summary>
        float finalMoveSpeed;
        [Tooltip("How quickly you move while focused")]
        public float focusMoveSpeed;
        [Tooltip("The object that represents the players hit box")]
        public GameObject hitboxVis;
        public bool focused;

        [Header("Dodge")]
        public bool dodging;
        [SerializeField, Tooltip("The time between being able to dodge again.")]
        public float dodgeDelay = 6;
        [Tooltip("How quickly you move while dodging")]
        public float dodgeMoveSpeed;
        [SerializeField, Tooltip("The duration of the dodge")]
        float dodgeDuration = 0.15f;
        [SerializeField, Tooltip("The duration of the dodge")]
        float dodgeInvincibilityDuration = 0.75f;
        [SerializeField, Tooltip("Use this to control the intensity of movement during the dodge. Should remain 0-1")]
        AnimationCurve dodgeIntensity;
        [SerializeField, Tooltip("The effect spawned when you dodge.")]
        GameObject dodgeStartFX;
        [SerializeField, Tooltip("The effect spawned when you dodge and move.")]
        GameObject dodgeTravelFX;
        [SerializeField, Tooltip("The effect spawned when you stop dodging.")]
        GameObject dodgeEndFX;
        GameObject dodgeTravelFXInstance;
        bool dodgeTravelFXActive;
        [SerializeField, Tooltip("The effect spawned when dodge comes off cooldown.")]
        GameObject dodgeSparkleFX;
        [SerializeField, Tooltip("These objects are disabled and enabled when dodging.")]
        public GameObject[] dodgeDisabledObjects;
        /// <summary>
        /// dodgeDirOrg is fixed when the dodge starts (input direction, or facing if there is no
        /// input); dodgeDir is refreshed from it on each dodging frame.
        /// </summary>
        Vector3 dodgeDir, dodgeDirOrg;
        /// <summary>
        /// Counts down from dodgeDuration in player time; the dodge ends once it drops to 0.01 or
        /// below.
        /// </summary>
        float dodgeTimer;
        float dodgeInvTimer;
        /// <summary>
        /// Dodge progress from 0 at the start to 1 at the end; used to sample dodgeIntensity and to
        /// grow the trails.
        /// </summary>
        float dodgeScaledTime;
        float dodgeMoveSpeedScaled;
        [HideInInspector]
        public float dodgeBeginTime;
        [HideInInspector]
        public bool canDodge;

        [Header("Attack Variables")]
        [Tooltip("The transform for weapons to fire from.")]
        public Transform weaponPoint;
        [Tooltip("The particle system for muzzle flashes")]
        public GameObject muzzleFlash;
        [Tooltip("The particle system for muzzle flashes")]
        public GameObject muzzleFlash1;
        [Tooltip("The particle system for muzzle flashes")]
        public GameObject muzzleFlash2;
        public AnimationCurve muzzleScale;
        public Gradient muzzleColour;
        /// <summary>
        /// One handle per muzzle-flash slot. A handle is non-null while its flash is playing, and
        /// MuzzleFlashEmit clears its own slot when done, so up to three flashes can overlap.
        /// </summary>
        IEnumerator muzzleFlashRoutine;
        IEnumerator muzzleFlashRoutine1;
        IEnumerator muzzleFlashRoutine2;
        [HideInInspector]
        public bool attacking;
        /// <summary>
        /// Only used when toggle-shooting is on: each Shoot press flips it, and AttemptFire runs
        /// every frame while it is true.
        /// </summary>
        bool shootingToggled;
        bool channeledWeaponOn;
        /// <summary>
        /// lastAttackTime and lastRof form the first fire gate in AttemptFire. attackingTimer plus
        /// 0.5 s sets how long attacking stays true after the last accepted shot, 0.85 s with these
        /// values.
        /// </summary>
        float lastAttackTime;
        float attackingTimer = 0.35f;
        float lastRof;
        /// <summary>
        /// Selects the t1, t2 or t3 weapon in AttemptFire; any value other than 2 or 3 fires tier
        /// 1. The upgrade cheat keeps it at or below 3, and DropWeapons resets it to 1.
        /// </summary>
        public int weaponCurrentGrade = 1;
        [HideInInspector]
        public float weaponRotationModifier = 1;
        [HideInInspector]
        public float weaponMoveSpeedModifier = 1;

        [Header("Attack Variables: Weapons III")]
        [Tooltip("This does nothing. It is just here for formatting")]
        public string formattingDivider02;
        public WeaponV3 weaponCurrentEquipped;
        public WeaponV3 weaponBase;
        public Animator weaponMagicCircle;
        /// <summary>
        /// The magic-circle animator that is currently open. It is closed and cleared once
        /// attacking lapses, and reopened by AttemptFire.
        /// </summary>
        private Animator activeSummonEffect;
        [HideInInspector]
        public GameObject weaponProjectile;

        [Header("Attack Variables: Bombs")]
        [Tooltip("The bomb prefab to spawn.")]
        public GameObject bombObject;
        [Tooltip("How many bombs the player currently has.")]
        public int bombCount = 3;
        /// <summary>
        /// bombTimer counts up in scaled time from 0 after a bomb is detonated. bombActive stays
        /// true while the timer is at or below the spell duration plus bombDuration. Start sets the
        /// timer to 999 so no bomb counts as active at the beginning.
        /// </summary>
        float bombTimer;
        bool bombActive;
        [Tooltip("Modifier to player speed when using the bomb.")]
        public float bombMoveSpeedMultiplier = 0.5f;
        [Tooltip("Modifier to player rotation when using the bomb.")]
        public float bombRotationSpeedMultiplier = 0.5f;
        [Tooltip("How long the effect lasts, should be synchronized with the visual effect of using the bomb. IS ADDED TO THE SPELLS DURATION")]
        public float bombDuration = 0.5f;
        [Tooltip("The name of the animation state that will be entered when using the bomb.")]
        public string bombAnimName = "Cast";
        [HideInInspector]
        public int maxBombCount = 3;

        float timeBulletTimeRadius = 2.5f;
        /// <summary>
        /// The value TimeUpdate eases gameTimeScalar toward during play.
        /// </summary>
        float timeTarget = 1.0f;
        float timeBulletTime = 0.55f;
        float timeBulletStickyDuration = 0.5f;
        float timeBulletStickyCounter;
        int timeBulletCount;

        [HideInInspector]
        public bool tutorialUp;

        /// <summary>
        /// StateHandler overwrites this from currentState at the start of every Update, so
        /// assignments made elsewhere only matter for the rest of that frame.
        /// </summary>
        public playerState currentPlayerState = playerState.Playing;
        public enum playerState
        {
            Inactive,
            Playing,
            Dead,
        }

        /// <summary>
        /// Length of the invincibility window after Revive. invincibleModifier holds the length of
        /// whichever window is running, measured from invincibleStartTime in unscaled Time.time.
        /// </summary>
        float invincibleRespawnTime = 3.5f;
        float invincibleModifier = 1;

        /// <summary>
        /// HP as it was in Start, restored by Revive.
        /// </summary>
        int baseHP;
        float invincibleStartTime;
        [Space(10), Header("Character Attributes")]

        [Header("Witch")]
        [SerializeField, Tooltip("The gameobject holding the reflection zone")]
        GameObject reflectionZone;

        [Header("Wizard")]
        [SerializeField, Tooltip("How quickly will the shield come back.")]
        float shieldRechargeRate;
        [SerializeField, Tooltip("How much charge must generate before creating the shield again.")]
        float shieldChargeLimit;
        [SerializeField, Tooltip("How much range around the player will be cleared of bullets when the shield breaks")]
        float shieldExplosionRadius;
        [SerializeField, Tooltip("How long will the player be invincible after the shield breaks.")]
        float shieldBreakImmunityTime;
        public GameObject shieldObject;
        public GameObject shieldBreakFX;
        public bool shieldActive;
        /// <summary>
        /// Wizard shield charge. Starting at 99 means the first Wizard passive update builds a
        /// shield immediately, as long as shieldChargeLimit is below 99.
        /// </summary>
        float shieldChargeTime = 99;
        /// <summary>
        /// Handle to the running shield-expand animation, so RegenrateShield can stop a previous
        /// one before starting again.
        /// </summary>
        IEnumerator shieldGenRoutine;

        [Header("Sword Maiden")]
        [SerializeField, Tooltip("Touching enemies does not cause this player damage")]
        bool touchImmunity;
        [SerializeField, Tooltip("The amount of damage touching an enemy does")]
        float baseTouchDamage = 10;
        /// <summary>
        /// Recomputed before each use as baseTouchDamage times the weapon grade; for example 10 × 3
        /// = 30 at grade 3, then truncated to an int.
        /// </summary>
        float touchDamage;
        [SerializeField, Tooltip("How much range around the player will be cleared of bullets when the shield breaks")]
        float dodgeSlashExplosionRadius = 10;

        [Header("Doll Maker")]
        public PlayerMinion DollMinion;
        public int minionCount = 2;
        /// <summary>
        /// Filled in Start only when the Doll Maker is selected, with minionCount instances spawned
        /// at the player's position.
        /// </summary>
        PlayerMinion[] minions;
        #endregion

        /// <summary>
        /// While true, PlayingUpdate skips input and UpdatePlayerMovement zeroes the move vector;
        /// gravity still applies. Set by Freeze, Die and VoidOut.
        /// </summary>
        bool frozen;
        /// <summary>
        /// Unscaled seconds spent out of combat. PlayerInput uses it to blend finalMoveSpeed
        /// between moveSpeed and travelMoveSpeed.
        /// </summary>
        float unengagedTime;

        /// <summary>
        /// Falling below lastGroundPosition.y minus voidOutModifier (45 units) triggers VoidOut.
        /// </summary>
        float voidOutHeight;
        float voidOutModifier = 45f;

        /// <summary>
        /// Set to 1 by EndDodge. If a cutscene begins right after a dodge, the cutscene branch
        /// waits this many unscaled seconds before handling input.
        /// </summary>
        float dodgeCutsceneTimer;

        /// <summary>
        /// While positive, dodging and pausing are ignored. It only counts down during play, in
        /// scaled time: 0.5 s at start and 0.1 s after resuming from pause.
        /// </summary>
        float menuTransitionTime;
        float menuTranistionThreshold = 0.1f;

        // ground check
        public LayerMask CollisionMask;
        /// <summary>
        /// Respawn point for VoidOut, half a unit above the last spot where the ground ray hit.
        /// </summary>
        Vector3 lastGroundPosition = Vector3.zero;

        /// <summary>
        /// Coroutine handles. A non-null voidout means a respawn is already running; shrinkDown and
        /// growUp are kept so one scale animation can stop the other.
        /// </summary>
        IEnumerator voidout;
        IEnumerator shrinkDown;
        IEnumerator growUp;

        /// <summary>
        /// Per-frame copy of gameTimeScalar taken in TimeUpdate; it scales movement, dodge timing
        /// and playtime statistics.
        /// </summary>
        float playerGameTime = 1f;

        #region Unity Methods

        /// <summary>
        /// Empty; all setup happens in Start.
        /// </summary>
        public Player()
        {

        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so a new player
        /// object is tagged without manual setup.
        /// </summary>
        private void Reset()
        {
            gameObject.tag = "Player";
        }

        protected override void Start()
        {
            // Entity's Start must run first; the rest of this method relies on what it sets up,
            // such as cc.
            base.Start();

            // Fail Safes
            gameObject.tag = "Player"; // ensures the player is tagged properly

            if (cc == null) // ensures the player has a character controller! You never know...
            {
                Debug.LogError("No character controller attached to the player");
            }
            if(bulletHitbox == null)
            {
                Debug.LogError("No bullet hitbox attached to the player.");
            }
            if(characterArtAnim == null)
            {
                Debug.LogError("No Character Art attached to the player.");
            }
            
            // The IK helper is taken from the art animator and told to drive that same animator.
            // The idle timer starts at half the threshold, so the first idle plays after about
            // 3.25 s of standing still.
            IKController = characterArtAnim.GetComponent<AnimatorIKController>();
            IKController.targetAnimator = characterArtAnim;
            idleTimer = idlePlayThreshold / 2f;

            // thePlayer is the shared singleton reference. A second instance destroys itself here,
            // before it touches any shared state or weapons.
            if (thePlayer != this) // Duplication check
            {
                Debug.Log("Duplicate player. Deleting duplicate.");
                Destroy(gameObject);
                return;
            }
            // From this point only the surviving instance runs, so effect objects, speeds and
            // timers are set up once.
            shootPoint = weaponPoint; // required by Entity
            muzzleFlash.SetActive(false);
            muzzleFlash1.SetActive(false);
            muzzleFlash2.SetActive(false);
            baseHP = HP;
            finalMoveSpeed = moveSpeed;
            // Worked example: at Time.time 10 with dodgeDelay 6, dodgeBeginTime is 4, so the check
            // "Time.time > 4 + 6" becomes true from the next frame.
            dodgeBeginTime = Time.time - dodgeDelay + 0f; // allows a dodge to occur when the game begins
            artContainer.SetActive(true);
            // Far above any spell duration, so bombActive starts out false.
            bombTimer = 999;
            menuTransitionTime = 0.5f;
            // Read after audioController exists; AudioUpdate builds its pitch range around this
            // value.
            audioWindBasePitch = audioController.pcTravelWind.pitch;

            if (weaponCurrentEquipped == null) // ensures there is a weapon for the player to use at the start
            {
                weaponCurrentEquipped = weaponBase;
            }

            weaponCurrentEquipped.lastFireTime = 0; // allows weapons to fire again at the beginning of stage

            // The starting position is the first respawn point, and the void-out height is 45
            // units below it.
            lastGroundPosition = pos + Vector3.up * 0.5f;
            voidOutHeight = lastGroundPosition.y - voidOutModifier;

            if (currentPlayerSelection == PlayerSelection.DollMaker)
            {
                minions = new PlayerMinion[minionCount];
                for (int i = 0; i < minionCount; i++)
                {
                    minions[i] = Instantiate(DollMinion, transform.position, transform.rotation);
                }
            }

            // Input is ignored for the first 0.7 s of play.
            StartCoroutine(Freeze(0.7f));

        }

        /// <summary>
        /// The state machine of player. Use during updates.
        /// </summary>
        private void StateHandler()
        {
            // updates the player's state whenever the games are state changes
            if (currentState == WitchThiefBehaviour.gameState.Playing)
            {
                // Any game state other than Playing or Dead, such as Paused, Cutscene, Tutorial or
                // Screenshot, makes the player Inactive.
                currentPlayerState = playerState.Playing;
            }
            else if (currentState == WitchThiefBehaviour.gameState.Dead)
            {
                currentPlayerState = playerState.Dead;
            }
            else
            {
                currentPlayerState = playerState.Inactive;
            }

            // updates the player's code accordingly to the state
            if (currentPlayerState == playerState.Inactive)
            {
                InactiveUpdate();
            }

            else if (currentPlayerState == playerState.Playing)
            {
                // The cursor is hidden and locked on every playing frame and released on every
                // dead frame. menuTransitionTime only counts down here, so pauses and cutscenes do
                // not use up the input-block window.
                PlayingUpdate();
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                if (menuTransitionTime > 0)
                {
                    menuTransitionTime -= Time.deltaTime * gameTimeScalar;
                }
            }

            else if (currentPlayerState == playerState.Dead)
            {
                DeadUpdate();
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                Debug.Log("NO PLAYER STATE! Something has gone wrong!");
            }

        }

        private void Update()
        {
            // State runs first so animation and audio see this frame's state and input.
            StateHandler();
            AnimationUpdate();
            AudioUpdate();

            // Bombs can be added or removed anywhere, so the count is clamped once per frame:
            // negative values become 0 and values above maxBombCount are cut back.
            if (bombCount < 0)
            {
                bombCount = 0;
            }
            if (bombCount > maxBombCount)
            {
                bombCount = maxBombCount;
            }
        }

        /// <summary>
        /// Runs after all Update movement. It looks for colliders on shuntOutMask overlapping a
        /// sphere of the controller's radius centred 1 unit above pos, and pushes them off the
        /// player.
        /// </summary>
        private void LateUpdate()
        {
            Collider[] cols = Physics.OverlapSphere(pos + Vector3.up, cc.radius, shuntOutMask);

            foreach (Collider i in cols)
            {
                // calculate where the collider is on the sphere, away from the player
                shuntColDir = Flatten(i.transform.position - pos);
                shuntDistance = Vector3.Distance(pos, i.transform.position) - (cc.radius + 0.1f);
                // use the direction and the extents of the collider to outmanoever it.
                if (i.GetComponent<Enemy>() != null)
                {
                    i.transform.position = i.GetComponent<Enemy>().lastFramePos;
                }
                else if (i.GetComponent<Boss>() != null)
                {
                    i.transform.position = i.GetComponent<Boss>().lastFramePos;
                }
                else
                {
                    i.transform.position += shuntColDir * (i.bounds.extents.x * shuntDistance);
                }

                // if we collide with an enemy, i.e. they were closing in on our player
                if (currentPlayerState == playerState.Playing && !dodging)
                {
                    if (i.GetComponent<Enemy>() != null)
                    {
                        // takes away the player HP for the touch
                        // if the enemy is death on contact, the enemy is destroyed as well
                        if (i.GetComponent<Enemy>().DestructOnContact == true)
                        {
                            i.GetComponent<Enemy>().SelfDestruct();
                        }
                        DealDamage(1);
                    }

                    if (i.GetComponent<Boss>())
                    {
                        DealDamage(1);
                    }
                }


            }

            // Keeps the normalized input direction from this frame.
            lastFrameMoveDir = moveDirectionGlobal.normalized;
        }

        private void InactiveUpdate()
        {
            if (debugThis)
            {
                Debug.Log("Player is INACTIVE!");
            }

            // Pausing eases time toward zero at rate 10. The Menu button resumes play and sets a
            // 0.1 s window during which dodge and pause presses are ignored.
            if (currentState == gameState.Paused)
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                gameTimeScalar = Mathf.Lerp(gameTimeScalar, 0, Time.deltaTime * 10);

                if (rewiredInput.GetButtonDown("Menu"))
                {
                    currentPlayerState = playerState.Playing;
                    currentState = gameState.Playing;
                    menuTransitionTime = menuTranistionThreshold;
                    guiManager.GameStateChange();
                }
            }
            else if (currentState == gameState.Cutscene)
            {
                // A dodge still running when a cutscene starts is ended first, and the player art
                // is restored before any dialogue input is handled.
                if (dodging)
                {
                    EndDodge();
                    return;
                }

                // EndDodge sets this to 1 s, so dialogue input and the slowdown wait in unscaled
                // time after a dodge ends.
                if (dodgeCutsceneTimer > 0)
                {
                    dodgeCutsceneTimer -= Time.deltaTime;
                    return;
                }

                // Time slows far more gently here, at rate 0.5, than in the pause or tutorial
                // branches, which use rate 10.
                gameTimeScalar = Mathf.Lerp(gameTimeScalar, 0, Time.deltaTime * 0.5f);

                if (typingDiaglogue == true) // skip type out if in a convo
                {
                    if (rewiredInput.GetButtonDown("Shoot") ||
                        rewiredInput.GetButtonDown("Dodge") ||
                        rewiredInput.GetButtonDown("Focus") ||
                        rewiredInput.GetButtonDown("Spell") ||
                        rewiredInput.GetButtonDown("Bomb"))
                    {
                        skipDiaglogue = true;
                    }
                }

                // pressing any of these will confirm the dialogue during a cutscene
                if (rewiredInput.GetButtonDown("Shoot") ||
                    rewiredInput.GetButtonDown("Dodge") ||
                    rewiredInput.GetButtonDown("Focus") ||
                    rewiredInput.GetButtonDown("Spell") ||
                    rewiredInput.GetButtonDown("Bomb"))
                {
                    if (currentDialogue != null)
                    {
                        if (currentDialogue.textComplete)
                        {
                            currentDialogue.textConfirmed = true;
                        }
                        else
                        {
                            currentDialogue.textComplete = true;
                        }
                    }

                    if (currentConversation != null)
                    {
                        if (currentConversation.textComplete)
                        {
                            currentConversation.textConfirmed = true;
                        }
                        else
                        {
                            currentConversation.textComplete = true;
                        }
                    }

                }
            }
            else if (currentState == gameState.Tutorial && tutorialUp == true)
            {
                gameTimeScalar = Mathf.Lerp(gameTimeScalar, 0, Time.deltaTime * 10);

                if (rewiredInput.GetButtonUp("Tutorial"))
                {
                    tutorialUp = false;
                    currentPlayerState = playerState.Playing;
                    currentState = gameState.Playing;
                    guiManager.GameStateChange();
                }
            }
        }

        private void PlayingUpdate()
        {
            // Debug
            if (debugThis)
            {
                Debug.Log("Player is PLAYING!");
            }
            // Debug shortcut: the L key turns on screenshotCamera.
            if(Input.GetKeyDown(KeyCode.L))
            {
                screenshotCamera.gameObject.SetActive(true);
            }

            // ensures the player is on the ground
            cc.Move(Vector3.up);
            cc.Move(-Vector3.up);

            // time 
            TimeUpdate();

            // STATISTICS ================
            stageTime +=  Time.deltaTime * playerGameTime;
            SaveSystem.saveFile.stat_PlaytimeTotal += Time.deltaTime * playerGameTime;

            if (currentStageLoadName == "Stage01-Forest")
            {
                SaveSystem.saveFile.stat_ForestPlaytime += Time.deltaTime * playerGameTime;
            }
            else if (currentStageLoadName == "Stage02-CastleGrounds")
            {
                SaveSystem.saveFile.stat_CastlePlaytime += Time.deltaTime * playerGameTime;
            }
            else if (currentStageLoadName == "Stage03-Cathedral")
            {
                SaveSystem.saveFile.stat_CathedralPlaytime += Time.deltaTime * playerGameTime;
            }
            else if (currentStageLoadName == "Stage04-Library")
            {
                SaveSystem.saveFile.stat_LibraryPlaytime += Time.deltaTime * playerGameTime;
            }
            else if (currentStageLoadName == "Stage05-ThroneRoom")
            {
                SaveSystem.saveFile.stat_ThronePlaytime += Time.deltaTime * playerGameTime;
            }

            // Every invincibility source shares this expiry, measured in unscaled Time.time. For
            // example, a dodge at 20 s with a 0.75 s window ends invincibility on the first frame
            // after 20.75 s. Scaled slowdowns do not lengthen it.
            if (Time.time > invincibleStartTime + invincibleModifier)
            {
                invincible = false;
            }

            // Worked example: with a spellDuration of 2 and a bombDuration of 0.5, bombActive
            // stays true for 2.5 scaled seconds after DetonateBomb sets bombTimer to 0.
            if (bombTimer <= bombObject.GetComponent<Spell>().spellDuration + bombDuration)
            {
                bombTimer += Time.deltaTime * gameTimeScalar;

                bombActive = true;
            }
            else
            {
                bombActive = false;
            }

            // The weapon modifiers that AttemptFire sets ease back toward 1 once firing stops.
            weaponRotationModifier = Mathf.Lerp(weaponRotationModifier, 1.0f, Time.deltaTime * playerGameTime * 1.0f);
            weaponMoveSpeedModifier = Mathf.Lerp(weaponMoveSpeedModifier, 1.0f, Time.deltaTime * playerGameTime * 2.0f);

            // Stops the player from attacking if enough time has elapsed since last shot
            if (Time.time > lastAttackTime + attackingTimer + 0.5f)
            {
                attacking = false;

                if(activeSummonEffect != null)
                {
                    activeSummonEffect.SetTrigger("Close");
                    activeSummonEffect.ResetTrigger("Open");
                    activeSummonEffect = null;
                }
            }
            else
            {
                attacking = true;
            }

            // While frozen, input is skipped but movement still runs, so gravity keeps acting.
            if (frozen == false)
            {
                PlayerInput();
            }


            // A 3-unit ray cast down from 1 unit above the feet; only frames where it hits move
            // the respawn point and the void-out height.
            if (Physics.Raycast(pos + Vector3.up, Vector3.down, 3, CollisionMask, QueryTriggerInteraction.Ignore))
            {
                lastGroundPosition = pos + Vector3.up * 0.5f;
                voidOutHeight = lastGroundPosition.y - voidOutModifier;
            }

            UpdatePlayerMovement();
            UpdatePassives();

            // Finally check if the player has grazed a projectile
            CheckForGraze();

            // The null check on voidout keeps a respawn that is already running from being started
            // twice.
            if (voidout == null)
            {
                if (pos.y <= voidOutHeight)
                {
                    voidout = VoidOut(lastGroundPosition);
                    StartCoroutine(voidout);
                }
            }
        }

        /// <summary>
        /// Eases gameTimeScalar toward timeTarget at rate 5 per second. The copy in playerGameTime
        /// is what movement and statistics use this frame.
        /// </summary>
        void TimeUpdate()
        {
            if (gameTimeScalar != timeTarget)
            {
                gameTimeScalar = Mathf.Lerp(gameTimeScalar, timeTarget, Time.deltaTime * 5);
            }

            playerGameTime = gameTimeScalar;
        }

        private void DeadUpdate()
        {
            if (debugThis)
            {
                Debug.Log("Player is DEAD!");
            }

            // On death, time slows toward 0.05. The easing stops once the scale drops below 0.1,
            // so it settles near 0.1.
            if (gameTimeScalar >= 0.1f)
            {
                gameTimeScalar = Mathf.Lerp(gameTimeScalar, 0.05f, Time.deltaTime * 4);
            }

            // Debug revive, held P key; only works when cheatsEnabled is set.
            if (cheatsEnabled && Input.GetKey(KeyCode.P))
            {
                Revive();
            }
        }
        #endregion

        #region Updates

        void AnimationUpdate()
        {
            // Animation is left untouched while a screenshot is being taken.
            if (currentState == gameState.Screenshot)
            {
                return;
            }

            // Lerping gesture velocity
            if (animTargetVel.magnitude < 0.1f)
            {
                animTargetVel = Vector3.zero;
            }
            animVel = Vector3.Lerp(animVel, animTargetVel, Time.deltaTime * 5);
            if (animVel.magnitude < 0.01f)
            {
                animVel = Vector3.zero;
            }

            // Send variables to gesture controller
            characterArtAnim.SetFloat("ForwardVel", animVel.z);
            characterArtAnim.SetFloat("SideVel", animVel.x);

            // Zeros are sent after the real values, so the animator sees no movement while
            // Inactive even though animVel keeps its value.
            if(currentPlayerState == playerState.Inactive)
            {
                characterArtAnim.SetFloat("ForwardVel", 0);
                characterArtAnim.SetFloat("SideVel", 0);
            }

            // Handles upper body priority weight for attacks and such.
            if (attacking)
            {
                animUpperBodyWeight = Mathf.Lerp(animUpperBodyWeight, 1, Time.deltaTime * 5);
            }
            else
            {
                animUpperBodyWeight = Mathf.Lerp(animUpperBodyWeight, 0, Time.deltaTime * 5);
                if (animUpperBodyWeight <= 0.01f)
                {
                    animUpperBodyWeight = 0; 
                }
            }
            characterArtAnim.SetLayerWeight(1, animUpperBodyWeight);

            // With no points of interest registered, currentPoI is cleared instead of revalidated.
            if (PointOfInterest.PoIs.Count > 0)
            {
                PointOfInterestUpdate();
            }
            else
            {
                currentPoI = null;
            }

            if (currentPoI != null)
            {
                // Head IK is switched on whenever a point of interest exists; with none, the look
                // target falls back to a point ahead of the player.
                IKController.useHeadIK = true;
                animLookAtTarget = currentPoI.pos;
            }
            else
            {
                animLookAtTarget = pos + fwd * 5 + Vector3.up * 2;

            }
            animLookAtPos = Vector3.Lerp(animLookAtPos, animLookAtTarget, Time.deltaTime * 1.5f);
            if (debugThis)
            {
                Debug.DrawRay(animLookAtPos, Vector3.up, Color.red);
            }
            IKController.lookAtPosition = animLookAtPos;

            // Handling creation of idle states for character.
            // There is two possible trains of idle, since the player is approaching idle in two possible ways.
            // External means outside force causing player to stop moving. Internal means player decides not to move.
            if (!playingIdle)
            {
                // Standing still counts the timer down. Moving again, or the timer reaching 0.1
                // during an idle, cross-fades back to MovementBlend and resets the timer to 6.5 s.
                if (animVel.magnitude <= 0.01f)
                {
                    if (idleTimer <= 0)
                    {
                        playingIdle = true;
                        anim.CrossFade(idleStates[UnityEngine.Random.Range(0, idleStates.Length)], 0.25f);
                        idleTimer = idlePlayThreshold;
                    }
                    else
                    {
                        idleTimer -= Time.deltaTime * gameTimeScalar;
                    }
                }
            }

            else
            {
                if (animVel.magnitude >= 0.01f)
                {
                    anim.CrossFade("MovementBlend", 0.05f);
                    playingIdle = false;
                    idleTimer = idlePlayThreshold;
                }
                else
                {
                    if (idleTimer <= 0.1f)
                    {
                        anim.CrossFade("MovementBlend", 0.05f);
                        playingIdle = false;
                        idleTimer = idlePlayThreshold;
                    }
                    else
                    {
                        idleTimer -= Time.deltaTime * gameTimeScalar;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps between the travel-wind loop and the dodge loop. audioMoveTimer rises and falls by
        /// unscaled seconds and is clamped to 0..1. Worked example with a base pitch of 1 and a
        /// timer of 0.5: volume 0.5, pitch Lerp(0.75, 1.1, 0.5) = 0.925.
        /// </summary>
        void AudioUpdate()
        {
            if (dodging == false)
            {
                if (audioController.pcTravelWind.isPlaying == false)
                {
                    audioController.pcTravelWind.loop = true;
                    audioController.pcTravelWind.Play();
                }

                if (audioController.pcDodgeLoop.isPlaying == true)
                {
                    audioController.pcDodgeLoop.Stop();
                }

                // moveDirectionGlobal is only refreshed in PlayerInput, so outside play the wind
                // follows the last input read.
                if (moveDirectionGlobal.magnitude > 0.1f)
                {
                    audioMoveTimer += Time.deltaTime;
                }
                else
                {
                    audioMoveTimer -= Time.deltaTime;
                }

                if (audioMoveTimer > 1)
                {
                    audioMoveTimer = 1;
                }
                else if (audioMoveTimer < 0)
                {
                    audioMoveTimer = 0;
                }

                audioController.pcTravelWind.volume = Mathf.Lerp(0f, 1.0f, audioMoveTimer);
                audioController.pcTravelWind.pitch = Mathf.Lerp(audioWindBasePitch - 0.25f, audioWindBasePitch + 0.1f, audioMoveTimer);
            }
            else
            {
                if (audioController.pcTravelWind.isPlaying == true)
                {
                    audioController.pcTravelWind.Stop();
                }

                if (audioController.pcDodgeLoop.isPlaying == false)
                {
                    audioController.pcDodgeLoop.loop = true;
                    audioController.pcDodgeLoop.Play();
                }
            }
        }

        private void UpdatePassives()
        {
            // The Witch's reflection zone is on only while dodging. Every other character forces
            // it off, so reflectionZone must be assigned whatever character is chosen.
            if (currentPlayerSelection == PlayerSelection.Witch)
            {
                if (reflectionZone == null)
                {
                    Debug.LogError("No reflection zone");
                }

                if (dodging == true)
                {
                    reflectionZone.SetActive(true);
                }
                else
                {
                    reflectionZone.SetActive(false);
                }
            }
            else
            {
                reflectionZone.SetActive(false);
            }

            // The Wizard's shield charges only while the shield is down, by scaled time times
            // shieldRechargeRate. For example, a rate of 2 and a limit of 5 rebuild the shield
            // after about 2.5 s at normal speed.
            if (currentPlayerSelection == PlayerSelection.Wizard)
            {
                if (shieldActive == false)
                {
                    if (shieldChargeTime <= shieldChargeLimit)
                    {
                        shieldChargeTime += Time.deltaTime * gameTimeScalar * shieldRechargeRate;
                    }
                    else
                    {
                        RegenrateShield();
                    }
                }
            }
        }

        #endregion

        #region Input Handling

        void PlayerInput()
        {
            // Cheat keys are read only here, so they only work while playing and not frozen.
            CheatUpdate();

            moveDirectionGlobal = new Vector3(rewiredInput.GetAxis("MoveHorizontal"), 0.0f, rewiredInput.GetAxis("MoveVertical"));
            // Movement input nudges the game UI's slide vector, more on x than on y.
            guiManager.gameUI.UISlideVector.x += moveDirectionGlobal.x * 0.8f;
            guiManager.gameUI.UISlideVector.y += moveDirectionGlobal.z * 0.4f;
            // Rotating the input by the camera rig makes "up" mean away from the camera.
            moveDirectionLocal = camRig.rot * moveDirectionGlobal;

            // setting animation target velocity
            if (focused || attacking)
            {
                animTargetVel = moveDirectionGlobal;
            }
            else
            {
                animTargetVel = rot * moveDirectionLocal;
                animTargetVel.z = Mathf.Abs(animTargetVel.z);
                animTargetVel.x = Mathf.Lerp(0, moveDirectionGlobal.x, moveDirectionGlobal.z);
            }

            audioMoveStr = moveDirectionGlobal.magnitude;

            // Keyboard and mouse devices, detected by name, get a normalized direction so
            // diagonals are not faster. Analog sticks keep their magnitude.
            if(rewiredInput.controllers.GetLastActiveController() != null)
            {
                if(rewiredInput.controllers.GetLastActiveController().name.Contains("Keyboard") ||
                    rewiredInput.controllers.GetLastActiveController().name.Contains("Mouse"))
                {
                    moveDirectionLocal = moveDirectionLocal.normalized;
                }
            }

            if (camRig.targeting)
            {
                if (camRig.currentTarget != null)
                {
                    desiredRot = Flatten(camRig.currentTarget.transform.position - pos);
                }
                else
                {
                    desiredRot = Flatten(camRig.psuedoTargetPosition - pos);
                }
            }
            else
            {
                desiredRot = Flatten(moveDirectionLocal);
            }

            // Changes player speed to simulate using the bomb. 
            if(bombActive == true)
            {
                moveDirectionLocal = moveDirectionLocal * bombMoveSpeedMultiplier;
            }

            if (dodging == false)
            {


                // The sparkle plays only on the frame canDodge goes from false to true, marking
                // the end of the cooldown.
                if (Time.time > dodgeBeginTime + dodgeDelay)
                {
                    if (canDodge == false)
                    {
                        Instantiate(dodgeSparkleFX, transform.position, transform.rotation);
                    }

                    canDodge = true;
                }

                // Starting a dodge needs a Dodge press, a finished cooldown, and an expired
                // menu-transition window. It then makes the player invincible, records the start
                // time, and chooses the direction.
                if (rewiredInput.GetButtonDown("Dodge"))
                {
                    if (canDodge)
                    {
                        if (menuTransitionTime <= 0)
                        {
                            canDodge = false;
                            dodging = true;
                            invincible = true;
                            dodgeBeginTime = Time.time;

                            if (moveDirectionLocal.magnitude <= 0)
                            {
                                dodgeDirOrg = fwd;
                            }
                            else
                            {
                                dodgeDirOrg = moveDirectionLocal.normalized;
                            }

                

                            // The grow animation is stopped so it does not fight the shrink over
                            // artCenterPoint's scale.
                            if (growUp != null)
                            {
                                StopCoroutine(growUp);
                            }

                            shrinkDown = ShrinkToNothing();
                            StartCoroutine(shrinkDown);

                            // plays the sound of starting to dodge (rush)
                            audioController.PlaySFX(audioController.pcDodgeStart, 0.05f);
                            characterArtAnim.Play("DodgeHide", 0);

                            // The dodge length, the UI cooldown display, and a
                            // dodgeInvincibilityDuration-long invincibility window all start here.
                            // The invincibility window can outlast the dodge itself.
                            dodgeTimer = dodgeDuration;
                            guiManager.gameUI.dodgeCD = dodgeDelay;
                            invincibleStartTime = Time.time;
                            invincibleModifier = dodgeInvincibilityDuration;

                            Quaternion goalRot = Quaternion.Euler(rot.eulerAngles + dodgeDirOrg * 50);

                            if(dodgeStartFX != null)
                            {
                                GameObject DodgeFXInstance = Instantiate(dodgeStartFX, pos, rot);
                            }
                            else
                            {
                                Debug.LogError("Player missing dodge FX");
                            }

                            // The travel effect is parented to the player so it follows the dodge.
                            // Its trails and particles are updated in UpdatePlayerMovement, and it
                            // is destroyed in EndDodge.
                            if(dodgeTravelFX != null)
                            {
                                dodgeTravelFXInstance = Instantiate(dodgeTravelFX, pos, rot);
                                dodgeTravelFXInstance.transform.parent = this.transform;
                                dodgeTravelFXActive = true;
                            }
                            else
                            {
                                Debug.LogError("Player missing dodge  travel FX");
                            }
                        }
                    }
                }

                // In toggle mode a Shoot press flips continuous fire. In hold mode, the first
                // press also turns fwd to the camera rig's forward and shakes the camera, and
                // holding keeps calling AttemptFire.
                if (OptionsInterface.toggleShooting == true)
                {
                    if (rewiredInput.GetButtonDown("Shoot"))
                    {
                        if (shootingToggled == true)
                        {
                            shootingToggled = false;
                        }
                        else
                        {
                            shootingToggled = true;
                        }
                    }

                    if (shootingToggled == true)
                    {
                        AttemptFire();
                    }
                }
                else
                {
                    if (rewiredInput.GetButtonDown("Shoot"))
                    {

                        fwd = camRig.transform.forward;
                        camRig.CamShake(0.8f, 0.05f, 0.06f);
                    }

                    if (rewiredInput.GetButton("Shoot"))
                    {
                        AttemptFire();
                    }
                }

                if (rewiredInput.GetButtonDown("Bomb"))
                {
                    AttemptBomb();
                }

                // Toggle focus flips on each press. Hold focus is re-evaluated every frame, so
                // finalMoveSpeed is reset to focusMoveSpeed or moveSpeed each frame. The hitbox
                // visual is only touched when the show-hitbox option is on.
                if (OptionsInterface.toggleFocus == true)
                {
                    if (rewiredInput.GetButtonDown("Focus"))
                    {
                        if (focused == true)
                        {
                            focused = false;
                            finalMoveSpeed = moveSpeed;
                            if (OptionsInterface.showHitbox == true)
                            {
                                hitboxVis.SetActive(false);
                            }
                        }
                        else
                        {
                            focused = true;
                            finalMoveSpeed = focusMoveSpeed;
                            if (OptionsInterface.showHitbox == true)
                            {
                                hitboxVis.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    if (rewiredInput.GetButton("Focus"))
                    {
                        focused = true;
                        finalMoveSpeed = focusMoveSpeed;
                        if (OptionsInterface.showHitbox == true)
                        {
                            hitboxVis.SetActive(true);
                        }
                    }
                    else
                    {
                        focused = false;
                        finalMoveSpeed = moveSpeed;
                        if (OptionsInterface.showHitbox == true)
                        {
                            hitboxVis.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                // During a dodge only Shoot is handled: it turns fwd to the camera and ends the
                // dodge early.
                if (rewiredInput.GetButtonDown("Shoot"))
                {
                    if (dodging == true)
                    {
                        fwd = camRig.transform.forward;
                        EndDodge();
                    }
                }
            }

            // Tutorial and pause presses are read whether or not a dodge is running.
            if (rewiredInput.GetButtonDown("Tutorial"))
            {
                currentPlayerState = playerState.Inactive;
                currentState = gameState.Tutorial;
                tutorialUp = true;
                guiManager.GameStateChange();
            }

            if (rewiredInput.GetButtonDown("Menu"))
            {
                // Pausing clears canDodge, so when the cooldown next reads as finished the sparkle
                // plays again.
                if (menuTransitionTime <= 0)
                {
                    canDodge = false;
                    currentState = gameState.Paused;
                    currentPlayerState = playerState.Inactive;
                    guiManager.GameStateChange();

                    audioController.PlaySFX(audioController.uiMenuClick, 0.05f);
                }
            }

            // unengaged player movement
            if (focused == false)
            {
                // Out of combat, unengagedTime keeps growing and is used as the blend weight,
                // times travelAcceleration. After about 1 / travelAcceleration seconds the speed
                // reaches travelMoveSpeed.
                if (playerEngaged == false)
                {
                    unengagedTime += Time.deltaTime;
                    finalMoveSpeed = Mathf.Lerp(finalMoveSpeed, travelMoveSpeed, unengagedTime * travelAcceleration);
                }
                else
                {
                    // Back in combat, the timer is capped at 1 and falls by 3 per second. The pull
                    // toward moveSpeed is strongest right after engaging and stops after about a
                    // third of a second. None of this runs while focused.
                    if (unengagedTime > 1)
                    {
                        unengagedTime = 1;
                    }
                    unengagedTime -= Time.deltaTime * 3;
                    if (unengagedTime < 0)
                    {
                        unengagedTime = 0;
                    }
                    finalMoveSpeed = Mathf.Lerp(finalMoveSpeed, moveSpeed, unengagedTime);

                }

            }

            // The move vector's length now becomes the actual speed.
            moveDirectionLocal *= finalMoveSpeed;
        }

        #endregion

        #region Movement

        void UpdatePlayerMovement()
        {
            // Only the horizontal input is cleared; the gravity term is added below either way.
            if(frozen == true)
            {
                moveDirectionLocal = Vector3.zero;
            }

            if (dodging)
            {
                // dodgeScaledTime = 1 − dodgeTimer / dodgeDuration; for example, a timer of 0.05
                // out of 0.15 gives 0.667. Speed eases toward the curve sample times
                // dodgeMoveSpeed and never drops below moveSpeed. The body still moves by
                // moveDirectionLocal, which PlayerInput scales by this speed on the next frame;
                // dodgeDir here only drives the UI slide.
                dodgeDir = dodgeDirOrg;

                dodgeTimer -= Time.deltaTime * playerGameTime;
                dodgeScaledTime = Mathf.Lerp(1, 0, dodgeTimer / dodgeDuration);
                guiManager.gameUI.UISlideVector -= dodgeDir * (Time.deltaTime * playerGameTime) * 8;

                dodgeMoveSpeedScaled = dodgeIntensity.Evaluate(dodgeScaledTime) * dodgeMoveSpeed;

                finalMoveSpeed = Mathf.Lerp(finalMoveSpeed, dodgeMoveSpeedScaled, Time.deltaTime * playerGameTime * 3);

                if (finalMoveSpeed < moveSpeed)
                {
                    finalMoveSpeed = moveSpeed;
                }

                if(dodgeTravelFXInstance != null)
                {
                    TrailRenderer[] trails = dodgeTravelFXInstance.GetComponentsInChildren<TrailRenderer>();
                    foreach(TrailRenderer i in trails)
                    {
                        // Trail length grows from 0 to 0.4 s over the first half of the dodge;
                        // Lerp clamps at 0.4 for the second half.
                        i.time = Mathf.Lerp(0, 0.4f, dodgeScaledTime * 2);
                    }

                    // dodgeTimer starts at dodgeDuration. With the field's default of 0.15 this
                    // condition already holds on the first dodging frame, so the particle emitters
                    // stop at once while the trails keep updating.
                    if(dodgeTimer <= 1.5f && dodgeTravelFXActive == true)
                    {
                        dodgeTravelFXActive = false;
                        ParticleSystem[] emitters = dodgeTravelFXInstance.GetComponentsInChildren<ParticleSystem>();
                        foreach( ParticleSystem i in emitters)
                        {
                            i.Stop(true);
                        }
                    }
                }

                if (dodgeTimer <= 0.01f)
                {
                    EndDodge();
                }
            }

            // Facing rules, in priority order: while a bomb is active, the body turns toward the
            // camera at reduced speed; while focused or attacking, it turns 4× faster and snaps
            // once within 0.15°; otherwise it turns toward desiredRot, scaled by the weapon's
            // rotation modifier.
            if (bombActive == true)
            {
                fwd = Vector3.Slerp(fwd, Flatten(camRig.theCamera.transform.forward), Time.deltaTime * playerGameTime * avatarRotationSpeed * bombRotationSpeedMultiplier);
            }
            else if (focused || attacking)
            {
                if (Vector3.Angle(fwd, Flatten(camRig.theCamera.transform.forward)) > 0.15f)
                {
                    fwd = Vector3.Slerp(fwd, Flatten(camRig.theCamera.transform.forward), Time.deltaTime * playerGameTime * avatarRotationSpeed * 4);
                }
                else
                {
                    fwd = Flatten(camRig.theCamera.transform.forward);
                }
            }
            else
            {
                fwd = Vector3.Slerp(fwd, desiredRot.normalized, Time.deltaTime * playerGameTime * avatarRotationSpeed * weaponRotationModifier);
            }

            moveDirectionLocal *= weaponMoveSpeedModifier;

            // moveDirectionLocal is rebuilt from input (or zeroed) every frame, so this downward
            // term does not build up across frames.
            moveDirectionLocal.y -= gravityStrength * (Time.deltaTime * playerGameTime);
            cc.Move(moveDirectionLocal * (Time.deltaTime * playerGameTime));
        }

        private void EndDodge()
        {
            // The art grows back from 0.001 scale, and dodgeCutsceneTimer is armed. Invincibility
            // is left running until its own window expires in PlayingUpdate.
            dodging = false;
            characterArtAnim.Play("DodgeShow", 0);

            if (shrinkDown != null)
            {
                StopCoroutine(shrinkDown);
            }

            growUp = GrowToNormal();
            StartCoroutine(growUp);

            // plays the sound  the dodge ending (smoke)
            audioController.PlaySFX(audioController.pcDodgeEnd, 0.05f);

            dodgeCutsceneTimer = 1;

            if (dodgeEndFX != null)
            {
                GameObject DodgeEndInstance = Instantiate(dodgeEndFX, pos, rot);
            }
            else
            {
                Debug.LogError("Player missing dodge FX");
            }

            // Destroying the travel effect also removes its trails, since they are its children.
            if(dodgeTravelFXInstance != null)
            {
                Destroy(dodgeTravelFXInstance);
            }
        }
        #endregion

        #region Attack

        /// <summary>
        /// The begining of the firing process
        /// </summary>
        void AttemptFire()
        {
            if (debugThis)
            {
                Debug.Log("Attempting to fire");
            }
            
            // Weapon handling modifiers are applied on every call, including calls the rate gate
            // rejects, so holding fire keeps them at the weapon's values.
            weaponRotationModifier = weaponCurrentEquipped.weaponRotationSpeedModifier;
            weaponMoveSpeedModifier = weaponCurrentEquipped.weaponMovementSpeedModifier;

            // First gate, based on the last fired weapon's rate of fire. For example, with lastRof
            // 0.1 and a shot at 5.00 s, calls up to 5.10 s return here.
            if(Time.time <= lastAttackTime + lastRof)
            {
                return;
            }
            else
            {
                // The attack time is taken before the tier's own gate. This keeps attacking true
                // while fire is held, even on frames where no projectile spawns.
                lastAttackTime = Time.time;
            }

            // Second gate: each weapon stores its own lastFireTime, checked against the selected
            // tier's rateOfFire.
            if (weaponCurrentGrade == 3)
            {
                if (Time.time >= weaponCurrentEquipped.lastFireTime + weaponCurrentEquipped.t3Weapon.rateOfFire)
                {
                    WeaponIIIFire(weaponCurrentEquipped.t3Weapon);
                }

            }
            else if (weaponCurrentGrade == 2)
            {
                if (Time.time >= weaponCurrentEquipped.lastFireTime + weaponCurrentEquipped.t2Weapon.rateOfFire)
                {
                    WeaponIIIFire(weaponCurrentEquipped.t2Weapon);
                }

            }
            else
            {
                if (Time.time >= weaponCurrentEquipped.lastFireTime + weaponCurrentEquipped.t1Weapon.rateOfFire)
                {
                    WeaponIIIFire(weaponCurrentEquipped.t1Weapon);
                }

            }

            // The magic circle is opened only when it changes. Any other open circle is closed
            // first, and the Open trigger is not fired again each frame.
            if (activeSummonEffect != weaponMagicCircle)
            {
                if (activeSummonEffect != null)
                {
                    activeSummonEffect.ResetTrigger("Open");
                    activeSummonEffect.SetTrigger("Close");
                }

                activeSummonEffect = weaponMagicCircle;
                activeSummonEffect.SetTrigger("Open");
            }

        }

        void WeaponIIIFire(WeaponType weapon)
        {
            // Stores this weapon's rate of fire for the first gate in AttemptFire, and stamps the
            // weapon's own fire time.
            lastRof = weapon.rateOfFire;

            weaponCurrentEquipped.lastFireTime = Time.time;

            // A channeled weapon spawns its projectile once. Later shots refresh the existing
            // beam: they clear its hit list so targets can be hit again, pull its life phase back
            // to 0.5 at most, and re-run its collision check.
            if (weapon.channeledWeapon)
            {
                if (weaponProjectile == null)
                {
                    MuzzleFlash(1);
                    weaponProjectile = Instantiate(weapon.projectilePrefab, weaponPoint.position, weaponPoint.rotation);
                    guiManager.gameUI.BounceWeaponScale();
                }
                else
                {
                    if (weaponProjectile == null)
                    {
                        return;
                    }
                    if (weaponProjectile.GetComponentInChildren<Bullet_Beam>() == null)
                    {
                        return; // BAD SPACE -- RUN!
                    }
                    Bullet_Beam beam;
                    beam = weaponProjectile.GetComponentInChildren<Bullet_Beam>();
                    beam.hitList.Clear();
                    if (beam.currentLifePhase > 0.5f)
                    {
                        beam.currentLifePhase = 0.5f;
                    }
                    MuzzleFlash(1);
                    guiManager.gameUI.BounceWeaponScale();
                    beam.CheckCollision();
                }
            }
            else
            {
                guiManager.gameUI.BounceWeaponScale();
                MuzzleFlash(1);
                weaponProjectile = Instantiate(weapon.projectilePrefab, weaponPoint.position, weaponPoint.rotation);

            }
            
            // While focused, every transform in the projectile is turned to fwd, so shots follow
            // the facing rather than the weapon point's rotation.
            if (focused)
            {
                Transform[] allTransforms = weaponProjectile.GetComponentsInChildren<Transform>();
                foreach (Transform i in allTransforms)
                {
                    i.forward = fwd;
                }
            }

            // Parented weapons follow the player after spawning.
            if (weapon.parentWeapon)
            {
                weaponProjectile.transform.parent = this.transform;
            }
        }

        void MuzzleFlash(int emitAmount)
        {
            // Uses the first free slot of three. If all three flashes are still playing, the call
            // does nothing.
            if (muzzleFlashRoutine == null)
            {
                muzzleFlashRoutine = MuzzleFlashEmit(muzzleFlash, 0);
                StartCoroutine(muzzleFlashRoutine);
            }
            else if (muzzleFlashRoutine1 == null)
            {
                muzzleFlashRoutine1 = MuzzleFlashEmit(muzzleFlash1, 1);
                StartCoroutine(muzzleFlashRoutine1);
            }
            else if (muzzleFlashRoutine2 == null)
            {
                muzzleFlashRoutine2 = MuzzleFlashEmit(muzzleFlash2, 2);
                StartCoroutine(muzzleFlashRoutine2);
            }
        }

        #endregion

        #region Other Actions

        /// <summary>
        /// The begining of the bombing process
        /// </summary>
        void AttemptBomb()
        {
            if (debugThis)
            {
                Debug.Log("Attempting to bomb");
            }

            // Bombing needs no bomb to be active and at least one bomb left; otherwise the press
            // is ignored.
            if (bombActive == false && bombCount > 0)
            {
                DetonateBomb();
                characterArtAnim.Play("Spell", 0);
            }
        }

        void DetonateBomb()
        {
            // The bomb spell is parented to the player so it moves with them. Each selectable
            // character has its own shout clip.
            bombCount -= 1;
            GameObject bombSpell = Instantiate(bombObject, pos, rot, transform);

            audioController.pcCastSpellGeneric.Play();
            switch (currentPlayerSelection)
            {
                case PlayerSelection.Witch:
                    audioController.PlaySFX(audioController.sfx_PlayerSpellShout, 0.05f, audioController.ssBombWitch);
                    break;
                case PlayerSelection.Wizard:
                    audioController.PlaySFX(audioController.sfx_PlayerSpellShout, 0.05f, audioController.ssBombWizard);
                    break;
                case PlayerSelection.SwordMaiden:
                    audioController.PlaySFX(audioController.sfx_PlayerSpellShout, 0.05f, audioController.ssBombSword);
                    break;
                case PlayerSelection.DollMaker:
                    audioController.PlaySFX(audioController.sfx_PlayerSpellShout, 0.05f, audioController.ssBombDoll);
                    break;
            }

            // Make player invincible
            invincible = true;
            invincibleStartTime = Time.time;
            invincibleModifier = bombObject.GetComponent<Spell>().spellDuration + bombDuration;
            // Resetting the timer starts the bombActive window that PlayingUpdate tracks.
            bombTimer = 0;

        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            // The CharacterController calls this during cc.Move. Only collisions during play with
            // objects tagged Enemy count.
            if (currentState == gameState.Playing)
            {
                if (hit.gameObject != null)
                {
                    if (hit.gameObject.CompareTag("Enemy"))
                    {
                        if (currentPlayerSelection == PlayerSelection.SwordMaiden)
                        {
                            // Deals damage to the enemy dashing through it
                            if (dodging)
                            {
                                // Sword Maiden dodge-slash: the enemy takes baseTouchDamage ×
                                // grade (10 × 2 = 20 at grade 2), bullets around the player are
                                // cleared, and dodgeTimer is set to 0 so UpdatePlayerMovement ends
                                // the dodge on its next check.
                                touchDamage = baseTouchDamage * weaponCurrentGrade;
                                hit.gameObject.GetComponent<Entity>().DealDamage((int)touchDamage);
                                ClearBulletsAroundPlayer(dodgeSlashExplosionRadius);

                                // Ends the dodge prematurely
                                dodgeTimer = 0;
                            }
                        }

                        // Normal enemies doing damage to the player
                        if (dodging == false)
                        {
                            // Outside a dodge, touching an enemy costs 1 HP through DealDamage;
                            // DestructOnContact enemies also destroy themselves.
                            if (hit.gameObject.GetComponent<Enemy>() != null)
                            {
                                // if the enemy is death on contact, the enemy is destroyed as well
                                if (hit.gameObject.GetComponent<Enemy>().DestructOnContact == true)
                                {
                                    hit.gameObject.GetComponent<Enemy>().SelfDestruct();
                                }
                                DealDamage(1);
                            }
                        }

                    }
                }
            }
        }



        /// <summary>
        /// Upon hit of THE BULLET HITBOX
        /// </summary>
        /// <param name="hit"></param>
        public void OnBulletHitboxHit(Collider hit)
        {
            // Called for enemies touching the bullet hitbox. The Sword Maiden damages them and
            // takes nothing. Other characters deal 10 and take 1. DestructOnContact enemies are
            // also sent 999 damage either way.
            if (hit.gameObject.CompareTag("Enemy"))
            {
                // custom damage for sword maiden
                if (currentPlayerSelection == PlayerSelection.SwordMaiden)
                {
                    touchDamage = baseTouchDamage * weaponCurrentGrade;
                    hit.gameObject.GetComponent<Entity>().DealDamage((int)touchDamage);
                }
                else
                {
                    // otherwise just default damage
                    hit.gameObject.GetComponent<Entity>().DealDamage(10);
                    DealDamage(1);
                }

                // experimental addition when noticed the player could spawn an enemy on top of another enemy, or standing in front of a charge based enemy.
                if (hit.gameObject.GetComponent<Enemy>() != null)
                {
                    if (hit.gameObject.GetComponent<Enemy>().DestructOnContact == true)
                    {
                        hit.gameObject.GetComponent<Enemy>().DealDamage(999);
                    }
                }
            }
        }

        /// <summary>
        /// Overrides Entities method
        /// </summary>
        /// <param name="damageDealt"></param>
        public override void DealDamage(int damageDealt)
        {
            // The Wizard's shield absorbs one hit and breaks instead of losing HP, but only when
            // not dodging and not already invincible. Otherwise invincibility drops all damage
            // before Entity's handler runs.
            if (currentPlayerSelection == PlayerSelection.Wizard)
            {
                if (shieldActive && !dodging && !invincible)
                {
                    BreakShield();
                    return;
                }
            }

            if (invincible == false)
            {
                base.DealDamage(damageDealt);
            }
        }

        protected override void Die()
        {
            // With no lives left, the method returns and nothing changes.
            if (currentLives <= 0)
            {
                Debug.Log("Trying to kill player but player has NO lives left!");
                return;
            }

            if (currentState == gameState.Playing)
            {
                // With auto-bomb on and bombs in stock, the method returns without killing the
                // player. AttemptBomb still requires that no bomb is already active.
                if (OptionsInterface.autoBombOnDeath == true && bombCount > 0)
                {
                    AttemptBomb();
                    return;
                }

                // Freezes input, sets the shared state to Dead (DeadUpdate runs from the next
                // frame), spends a life, and adds 1000 to reviveScore.
                frozen = true;
                currentState = gameState.Dead;
                currentLives -= 1;
                numberOfDeaths += 1;
                reviveScore += 1000;
                guiManager.GameStateChange();
                characterArtAnim.Play("Die", 0);
                audioController.PlayDeathSound();
                guiManager.gameUI.FlashScreenStart(0.1f);
                camRig.CamShake(2.1f, 0.01f, 0.55f);

                

                if (onDeathEffect != null)
                {
                    Instantiate(onDeathEffect, pos + Vector3.up, rot);
                }

                SaveSystem.saveFile.stat_DeathsPlayerTotal += 1;

                // The platform stat is only incremented when SteamManager.Initialized is true; the
                // local save statistics are updated either way.
                if(SteamManager.Initialized)
                {
                    AchievementManager.IncrementStat(steamStats.stat_Deaths);
                }

                // stage based deaths
                if (currentStageLoadName == "Stage01-Forest")
                {
                    SaveSystem.saveFile.stat_ForestDeathsPlayer += 1;
                }
                else if (currentStageLoadName == "Stage02-CastleGrounds")
                {
                    SaveSystem.saveFile.stat_CastleDeathsPlayer += 1;
                }
                else if (currentStageLoadName == "Stage03-Cathedral")
                {
                    SaveSystem.saveFile.stat_CathedralDeathsPlayer += 1;
                }
                else if (currentStageLoadName == "Stage04-Library")
                {
                    SaveSystem.saveFile.stat_LibraryDeathsPlayer += 1;
                }
                else if (currentStageLoadName == "Stage05-ThroneRoom")
                {
                    SaveSystem.saveFile.stat_ThroneDeathsPlayer += 1;
                }


                if (debugThis)
                {
                    Debug.Log("Player has died");
                }
            }
            else
            {
                Debug.Log("Attempting to kill player when NOT PLAYING. Should likely not be happening.");
            }
        }

        /// <summary>
        /// Brings the player back to life! Also debugging for death
        /// </summary>
        public void Revive()
        {
            // Restores HP and three bombs, and drops weapons back to the base weapon.
            characterArtAnim.Play("Revive", 0);

            audioController.PlayReviveSound();

            if (onReviveEffect != null)
            {
                Instantiate(onReviveEffect, pos + Vector3.up, rot);
            }

            HP = baseHP;
            bombCount = 3;
            DropWeapons();

            // The overlap has no layer mask, so any bullet collider within 15 units is destroyed,
            // and nearby DestructOnContact enemies are sent 999 damage.
            Collider[] nearby = Physics.OverlapSphere(pos, 15);
            foreach (Collider i in nearby)
            {
                if (i.GetComponent<Bullet>())
                {
                    Destroy(i.gameObject);
                }

                if (i.GetComponent<Enemy>())
                {
                    if (i.GetComponent<Enemy>().DestructOnContact)
                    {
                        i.GetComponent<Enemy>().DealDamage(999);
                    }
                }
            }

            Bullet_Beam[] beams = FindObjectsOfType<Bullet_Beam>();
            foreach(Bullet_Beam i in beams)
            {
                if(i.selectedTags == Bullet.TargetTags.OnlyPlayer ||
                    i.selectedTags == Bullet.TargetTags.PlayerAndProps)
                {
                    // Player-targeting beams with a maxDistance of 4 or more are kept; shorter
                    // ones within 15 units are destroyed.
                    if(i.maxDistance >= 4)
                    {
                        continue;
                    }
                    if(Vector3.Distance(pos, i.pos) < 15f)
                    {
                        Destroy(i.gameObject);
                    }
                }
            }

            // Gives 3.5 s of invincibility and returns the game to Playing. The dodge becomes
            // ready 0.5 s later, because dodgeBeginTime is set to now − dodgeDelay + 0.5.
            invincible = true;
            invincibleStartTime = Time.time;
            invincibleModifier = invincibleRespawnTime;
            currentState = gameState.Playing;
            guiManager.GameStateChange();
            frozen = false;
            canDodge = false;
            dodgeBeginTime = Time.time - dodgeDelay + 0.5f;
        }

        void CheckForGraze()
        {
            // Skips the physics query when no bullets exist at all.
            if (Bullet.allBullets.Count <= 0)
            {
                return;
            }
            // After all other checks, we check for nearby grazing
            Collider[] bullets = Physics.OverlapSphere(pos, grazeRadius, bulletMask);

            foreach (Collider i in bullets)
            {

                if (i.GetComponent<Bullet>() == null)
                {
                    continue; // move onto the next item
                }

                Bullet b =  i.GetComponent<Bullet>();
                if(b.selectedTags == Bullet.TargetTags.OnlyPlayer ||
                    b.selectedTags == Bullet.TargetTags.PlayerAndProps)
                {
                    if(debugThis)
                    {
                        Debug.Log("Grazing the player.");
                    }

                    // The grazed flag means each bullet scores only once: 55 points, one graze,
                    // and one to the saved total. Bullets not aimed at the player are skipped.
                    if (b.grazed == false)
                    {
                        // GRAZE SFX!!!
                        audioController.PlayGaspSFX();

                        b.grazed = true;
                        grazeScore += 55;
                        grazeCount += 1;
                        SaveSystem.saveFile.stat_BulletsGrazedTotal += 1;
                    }
                }

            }

        }

        void DropWeapons()
        {
            // The grade drops by one only when the equipped weapon has the base class. The loop
            // then spawns grade − 1 pickups. For example, a non-base weapon at grade 3 drops 2, a
            // base weapon at grade 3 drops 1, and a base weapon at grade 1 drops none.
            if (weaponCurrentEquipped.weaponClass == weaponBase.weaponClass)
            {
                weaponCurrentGrade -= 1;
            }


            for (int i = 0; i < weaponCurrentGrade - 1; i++)
            {
                Debug.Log("Spawning Dropped weapon " + weaponCurrentEquipped.name);
                randomDir = UnityEngine.Random.Range(0, 360);
                Instantiate(weaponCurrentEquipped.weaponPickup, pos, Quaternion.Euler(0, randomDir, 0));
            }

            // The grade is set to 1 right before the icon update, so the tier-1 sprite is the one
            // shown.
            weaponCurrentEquipped = weaponBase;
            weaponCurrentGrade = 1;
            if (weaponCurrentEquipped.t1Weapon.weaponSprite != null)
            {
                if (weaponCurrentGrade == 1)
                {
                    guiManager.gameUI.ChangeWeaponIcon(weaponCurrentEquipped.t1Weapon.weaponSprite);
                }
                if (weaponCurrentGrade == 2)
                {
                    guiManager.gameUI.ChangeWeaponIcon(weaponCurrentEquipped.t2Weapon.weaponSprite);
                }

                if (weaponCurrentGrade == 3)
                {
                    guiManager.gameUI.ChangeWeaponIcon(weaponCurrentEquipped.t3Weapon.weaponSprite); ;
                }
            }

        }

        /// <summary>
        /// WaitForSeconds counts in Unity's scaled time, separate from gameTimeScalar.
        /// </summary>
        IEnumerator Freeze(float duration)
        {
            frozen = true;
            yield return new WaitForSeconds(duration);
            frozen = false;
            yield return null;
        }

        void PointOfInterestUpdate()
        {
            // Each call starts with no best distance, so the nearest point within 10 units and 60°
            // of fwd wins. If none qualifies, the previous choice is kept and checked again below.
            float dist = float.MaxValue;
            float tempDist;
            float radius = 10;
            Vector3 dirToObj;

            foreach (PointOfInterest i in PointOfInterest.PoIs)
            {

                dirToObj = Flatten(i.pos - pos);

                if (Vector3.Angle(fwd, dirToObj) < 60)
                {
                    tempDist = Vector3.Distance(pos, i.pos);

                    if (tempDist < radius && tempDist < dist)
                    {
                        dist = tempDist;
                        currentPoI = i;
                        if (debugThis)
                        {
                            Debug.Log("new PoI: " + i.name);
                        }
                    }
                }
            }

            // The kept point of interest is dropped when it is disabled, leaves the 60° cone, or
            // moves beyond 10 units.
            if (currentPoI != null)
            {
                // we lost sight of this PoI
                if (!currentPoI.isActiveAndEnabled)
                {
                    currentPoI = null;
                    return;
                }

                // we aren't meant to focus on the target anymore since it drifted off 
                dirToObj = Flatten(currentPoI.pos - pos);

                if (Vector3.Angle(fwd, dirToObj) > 60)
                {
                    currentPoI = null;
                    return;
                }

                if (Vector3.Distance(pos, currentPoI.pos) > radius)
                {
                    currentPoI = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Starts a new window from now and replaces any running one, even a longer one.
        /// </summary>
        public void SetInvincible(float duration)
        {
            invincible = true;
            invincibleStartTime = Time.time;
            invincibleModifier = duration;
        }

        /// <summary>
        /// Lets other code force the same fall respawn that PlayingUpdate uses; the voidout handle
        /// prevents two from running at once.
        /// </summary>
        public void VoidOutStart()
        {
            if (voidout == null)
            {
                voidout = VoidOut(lastGroundPosition);
                StartCoroutine(voidout);
            }
        }

        IEnumerator VoidOut(Vector3 respawnPosition)
        {

            // The respawn position is fixed when the coroutine starts. The player stays frozen
            // through a 1 s fade to black, the move and camera reset, and a 1 s fade back in.
            guiManager.gameCurtain.gameObject.SetActive(true);
            guiManager.gameCurtain.alpha = 0;

            // begins time of animation to show the player has fallen!
            frozen = true;
            yield return StartCoroutine(guiManager.FadeCurtain(1, 1));

            // once a a few seconds has elapsed, we move the player
            pos = respawnPosition;
            camRig.AssumeStartingPosition();

            yield return StartCoroutine(guiManager.FadeCurtain(1, 0));

            guiManager.gameCurtain.gameObject.SetActive(false);
            guiManager.gameCurtain.alpha = 0;
            // Clearing the handle lets a later fall start a new respawn.
            voidout = null;
            frozen = false;
            yield return null;
        }

        #region Animation Coroutines

        IEnumerator ShrinkToNothing()
        {
            // Shrinks the art toward 0.001 at rate 15 in scaled time until its x scale reaches
            // 0.001. EndDodge stops it if it is still running.
            Vector3 tempScale = artCenterPoint.localScale;

            while (artCenterPoint.localScale.x > 0.001f)
            {
                tempScale = Vector3.Lerp(tempScale, Vector3.one * 0.001f, Time.deltaTime * gameTimeScalar * 15);
                artCenterPoint.localScale = tempScale;
                yield return null;
            }
            yield return null;
        }

        IEnumerator GrowToNormal()
        {
            Vector3 orgScale = Vector3.one;
            // Starts from the shrunken scale. The loop runs for at least 1.1 scaled seconds and
            // until x reaches full size.
            artCenterPoint.localScale = Vector3.one * 0.001f;
            Vector3 tempScale = artCenterPoint.localScale;
            float tempTimer = 1.1f;

            while (artCenterPoint.localScale.x < orgScale.x || tempTimer > 0)
            {
                tempTimer -= Time.deltaTime * gameTimeScalar;
                tempScale = Vector3.Lerp(tempScale, orgScale, Time.deltaTime * gameTimeScalar * 10);
                artCenterPoint.localScale = tempScale;
                yield return null;
            }
            artCenterPoint.localScale = tempScale;

            yield return null;
        }

        IEnumerator ExpandShield()
        {
            // Same grow scheme as GrowToNormal, but the shield's target scale is 1.5.
            Vector3 orgScale = Vector3.one * 1.5f;
            shieldObject.transform.localScale = Vector3.one * 0.001f;
            Vector3 tempScale = shieldObject.transform.localScale;
            float tempTimer = 1.1f;

            while (shieldObject.transform.localScale.x < orgScale.x || tempTimer > 0)
            {
                tempTimer -= Time.deltaTime * gameTimeScalar;
                tempScale = Vector3.Lerp(tempScale, orgScale, Time.deltaTime * gameTimeScalar * 10);
                shieldObject.transform.localScale = tempScale;
                yield return null;
            }
            shieldObject.transform.localScale = tempScale;

            yield return null;
        }

        IEnumerator MuzzleFlashEmit(GameObject flash, int flashIndex)
        {
            // lifeCurrent goes from 0 to 1 at 5 per unscaled second, about 0.2 s. On each frame it
            // samples the scale curve and colour gradient, and the flash drifts forward along
            // local z.
            float lifeCurrent = 0;
            Vector3 muzzleFlashNewPos = Vector3.zero;

            flash.SetActive(true);
            Vector3 muzzleRandomRotation = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
            flash.transform.localRotation = Quaternion.Euler(muzzleRandomRotation);


            while (lifeCurrent <= 1)
            {
                lifeCurrent += Time.deltaTime * 5;

                flash.transform.localScale = Vector3.one * muzzleScale.Evaluate(lifeCurrent);
                flash.GetComponentInChildren<MeshRenderer>().material.SetColor("_TintColor", muzzleColour.Evaluate(lifeCurrent));

                muzzleFlashNewPos.z += Time.deltaTime * 1;

                flash.transform.localPosition = muzzleFlashNewPos;
                yield return null;
            }

            // The flash is reset to its starting pose and hidden, then its slot is freed by index
            // so MuzzleFlash can reuse it.
            flash.transform.localScale = Vector3.one * muzzleScale.Evaluate(0);
            flash.GetComponentInChildren<MeshRenderer>().material.SetColor("_TintColor", muzzleColour.Evaluate(0));
            flash.transform.localPosition = Vector3.zero;
            muzzleFlashNewPos = Vector3.zero;

            flash.SetActive(false);
            if (flashIndex == 0)
            {
                muzzleFlashRoutine = null;
            }
            else if (flashIndex == 1)
            {
                muzzleFlashRoutine1 = null;
            }
            else if (flashIndex == 2)
            {
                muzzleFlashRoutine2 = null;
            }
            yield return null;
        }
        #endregion

        void BreakShield()
        {
            // Charging resumes in UpdatePassives because shieldActive is now false. The charge was
            // zeroed when the shield was built, so a full recharge is needed.
            shieldActive = false;
            shieldObject.SetActive(false);
            SetInvincible(shieldBreakImmunityTime);
            Instantiate(shieldBreakFX, shieldObject.transform.position, shieldObject.transform.rotation);
            ClearBulletsAroundPlayer(shieldExplosionRadius);
        }
        void ClearBulletsAroundPlayer(float clearRadius)
        {
            // No layer mask is used, so every collider carrying a Bullet within the radius is
            // destroyed. Beams are checked separately by distance to their own pos.
            Collider[] nearby = Physics.OverlapSphere(pos, clearRadius);
            foreach (Collider i in nearby)
            {
                if (i.GetComponent<Bullet>())
                {
                    Destroy(i.gameObject);
                }
            }

            Bullet_Beam[] beams = FindObjectsOfType<Bullet_Beam>();
            foreach (Bullet_Beam i in beams)
            {
                if (i.selectedTags == Bullet.TargetTags.OnlyPlayer ||
                    i.selectedTags == Bullet.TargetTags.PlayerAndProps)
                {
                    if (i.maxDistance >= 4)
                    {
                        continue;
                    }
                    if (Vector3.Distance(pos, i.pos) < clearRadius)
                    {
                        Destroy(i.gameObject);
                    }
                }
            }
        }

        void RegenrateShield()
        {
            // Any expand animation still running is stopped, so only one drives the shield's
            // scale.
            shieldObject.SetActive(true);

            if (shieldGenRoutine != null)
            {
                StopCoroutine(shieldGenRoutine);
            }
            shieldGenRoutine = ExpandShield();
            StartCoroutine(shieldGenRoutine);
            shieldActive = true;
            shieldChargeTime = 0;
        }

        void CheatUpdate()
        {
            // The backslash key turns cheats on for good; nothing in this method turns them off.
            if (Input.GetKeyDown(KeyCode.Backslash))
            {
                cheatsEnabled = true;

            }

            if (cheatsEnabled == false)
            {
                return;
            }

            if(Input.GetKeyDown(KeyCode.Alpha9))
            {
                if(OptionsInterface.autoBombOnDeath == true)
                {
                    OptionsInterface.autoBombOnDeath = false;
                }
                else
                {
                    OptionsInterface.autoBombOnDeath = true;
                }
            }

            // Upgrades the grade, capped at 3, and resets the weapon's fire time. Clearing
            // weaponProjectile makes a channeled weapon spawn a fresh projectile for the new tier.
            if (Input.GetKeyDown(KeyCode.U))
            {
                Debug.Log("CHEAT: Upgrade Weapon");
                weaponProjectile = null;
                weaponCurrentGrade += 1;
                weaponCurrentEquipped.lastFireTime = 0;
                if (weaponCurrentGrade > 3)
                {
                    weaponCurrentGrade = 3;
                }
                if (weaponCurrentEquipped.t1Weapon.weaponSprite != null)
                {
                    if (weaponCurrentGrade == 1)
                    {
                        guiManager.gameUI.ChangeWeaponIcon(weaponCurrentEquipped.t1Weapon.weaponSprite);
                    }
                    if (weaponCurrentGrade == 2)
                    {
                        guiManager.gameUI.ChangeWeaponIcon(weaponCurrentEquipped.t2Weapon.weaponSprite);
                    }
                    if (weaponCurrentGrade == 3)
                    {
                        guiManager.gameUI.ChangeWeaponIcon(weaponCurrentEquipped.t3Weapon.weaponSprite);
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.J))
            {
                Debug.Log("CHEAT: Cycle Weapon");
            }

            if (Input.GetKey(KeyCode.I))
            {
                Debug.Log("CHEAT: Increase Lives");
                currentLives += 1;
            }
            // Loads the next stage in a fixed chain ending at the outro scene; any other active
            // scene does nothing.
            if (Input.GetKeyDown(KeyCode.K))
            {
                Debug.Log("CHEAT: Skip Level");
                if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage01-Forest"))
                {
                    SceneManager.LoadScene("Stage02-CastleGrounds");
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage02-CastleGrounds"))
                {
                    SceneManager.LoadScene("Stage03-Cathedral");
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage03-Cathedral"))
                {
                    SceneManager.LoadScene("Stage04-Library");
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage04-Library"))
                {
                    SceneManager.LoadScene("Stage05-ThroneRoom");
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage05-ThroneRoom"))
                {
                    SceneManager.LoadScene("StoryOutroSequence");
                }
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                Debug.Log("CHEAT: Clear Enemies");

                // Null entries in the shared enemy list are skipped; each remaining enemy runs its
                // own ScheduleDeath coroutine.
                foreach (Enemy i in Enemy.allEnemies)
                {
                    if (i == null)
                    {
                        continue;
                    }

                    i.StartCoroutine(i.ScheduleDeath());
                }
            }
            if (Input.GetKey(KeyCode.H))
            {
                Debug.Log("CHEAT: Dmg Boss");
                if (currentBoss != null)
                {
                    currentBoss.DealDamage(100);
                }
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                Debug.Log("CHEAT: Unlock All");
                SaveSystem.saveFile.StageLock_01 = 1;
                SaveSystem.saveFile.StageLock_02 = 1;
                SaveSystem.saveFile.StageLock_03 = 1;
                SaveSystem.saveFile.StageLock_04 = 1;
                SaveSystem.saveFile.StageLock_05 = 1;
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                Debug.Log("CHEAT: Invincible Player");
                HP = 99999;
            }

            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                Debug.Log("Disabling UI");

                // Flips the hideUI flag; GameStateChange is then called so the GUI manager can
                // pick up the change.
                if (guiManager.hideUI == true)
                {
                    guiManager.hideUI = false;
                }
                else if (guiManager.hideUI == false)
                {
                    guiManager.hideUI = true;
                }

                guiManager.GameStateChange();
            }
        }
        #endregion

    }
}
