/*
 * A third-person follow camera. The rig's own transform eases toward the player's position and
 * turns around Y from look input. A child pivot sits at a back-and-up offset, looks at an eased
 * look-at point and is pushed by wall probes. Update reads input, applies aim assist, eases the
 * field of view and picks targeting or free-follow behaviour by game state. LateUpdate then places
 * the pivot for Playing or Cutscene, while the Dead state does its own placement inside Update.
 * Start must run once thePlayer and theCamera exist. CamShake drives a coroutine over the camera's
 * local rotation and suspends Update's return-to-rest easing while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace WitchThief
{
    /// <summary>
    /// Registers itself as camRig in Start, so only one instance survives. Every per-frame method
    /// writes the shared fields below, and their order inside Update and LateUpdate matters.
    /// </summary>
    public class CameraControl : WitchThiefBehaviour
    {
        #region Play Accessible Variables
        /// <summary>
        /// Multiplied in CameraInput by the mouse sensitivity option, the player's
        /// weaponRotationModifier and deltaTime to give degrees of yaw per frame.
        /// </summary>
        [Tooltip("How sensitive the camera is to input.")]
        public float mouseRotationSpeed = 5;
        /// <summary>
        /// Scroll input times this is added straight to groundOffsetTarget each frame, with no
        /// deltaTime, before the target is clamped.
        /// </summary>
        [Tooltip("How sensitive the camera is to zooming in and out the height (or Ground offset).")]
        public float mouseHeightSpeed = 5;

        /// <summary>
        /// Used instead of the mouse value when the last active controller's name contains "X".
        /// </summary>
        [Tooltip("How sensitive the camera is to input.")]
        public float controllerRotationSpeed = 5;
        /// <summary>
        /// Only applied while the ZoomCamera axis is at or beyond ±0.8. It is not scaled by
        /// deltaTime, so a held stick at 1 with the default 5 moves the target 5 per frame until
        /// the clamp stops it.
        /// </summary>
        [Tooltip("How sensitive the camera is to zooming in and out the height (or Ground offset).")]
        public float controllerHeightSpeed = 5;
        /// <summary>
        /// The pivot's local z is set to -distance every placement frame, and distance + 1.5
        /// normalizes the wall height scale in CheckForWalls.
        /// </summary>
        [Tooltip("How far back the camera should sit.")]
        public float distance = 5;
        /// <summary>
        /// When the rig's position is farther than this from the player, returningToStandardPos
        /// turns on. The chase then continues until the gap falls to 0.01.
        /// </summary>
        [Tooltip("How much wiggle room does the player character have before the camera chases.")]
        public float distanceThreshold = 2;
        /// <summary>
        /// The lerp rate of the position chase, multiplied by dodgeChaseSpeedModifier.
        /// </summary>
        [Tooltip("How quickly the camera will chase.")]
        public float chaseSpeed = 1;
        /// <summary>
        /// The pivot's local height. CameraInput eases it toward groundOffsetTarget.
        /// </summary>
        [Tooltip("How high off the ground the camera should sit.")]
        public float groundOffset = 5;
        /// <summary>
        /// Height added to the player's position to form the default look-at point.
        /// </summary>
        [Tooltip("Offset for looking at the player.")]
        public float lookAtOffset = 2;
        [Tooltip("How much wiggle room does the player character have before the camera follows.")]
        public float lookThreshold = 10;
        /// <summary>
        /// The base lerp rate for cameraLookAtOffset in NotTargeting: ×3 while dodging, ×0.2 in a
        /// custom ground offset zone.
        /// </summary>
        [Tooltip("How quickly the camera will follow ROTATION WISE.")]
        public float followSpeed = 5;
        /// <summary>
        /// PlayingUpdate sets this false on every frame that has no current target, and Targeting
        /// drops currentTarget while it is false.
        /// </summary>
        [Tooltip("If this is true, we can lock onto entities, if not we cannot lock onto anything, but can still align the camera.")]
        public bool canTargetEntities = true;
        /// <summary>
        /// FindPotentialTarget only filters candidates if at least one listed target is within this
        /// distance of the rig.
        /// </summary>
        [Tooltip("How far can all targets can be before no longer being targetable. Keep in mind targets have their own maxDistance too. This one should be the extreme max")]
        public float maxTargetDistance = 20;

        /// <summary>
        /// Added to the camera's starting field of view in Start. With a 60 starting FOV this gives
        /// 50 while focused or targeting.
        /// </summary>
        [Tooltip("How much should the FOV be shifted when targeting.")]
        public float targetFOVShift = -10;
        /// <summary>
        /// With a 60 starting FOV the dodge FOV is 40.
        /// </summary>
        [Tooltip("How much should the FOV be shifted when Dodging.")]
        public float dodgeFOVShift = -20;
        /// <summary>
        /// With a 60 starting FOV the dead FOV is 75.
        /// </summary>
        [Tooltip("How much should the FOV be shifted when Dead.")]
        public float deadFOVShift = 15;

        /// <summary>
        /// Scales the horizontal part of the wall push computed in CheckForWalls.
        /// </summary>
        [Tooltip("Multiplier for extra camera pop out of walls.")]
        public float wallOffset = 1;
        /// <summary>
        /// Radius of the first, sphere-shaped wall probe. The ray probe is tried only when this
        /// sphere hits nothing.
        /// </summary>
        [Tooltip("How large the around the camera point will check for walls")]
        public float wallDetectionSphereRadius = .25f;
        /// <summary>
        /// Upper clamp for groundOffsetTarget, applied only on the input path and not in a custom
        /// zone.
        /// </summary>
        [HideInInspector]
        public float groundOffsetMax = 10f;
        /// <summary>
        /// Lower clamp for groundOffsetTarget, applied on the same input path.
        /// </summary>
        [HideInInspector]
        public float groundOffsetMin = .3f;
        /// <summary>
        /// Both wall probes only hit colliders on these layers.
        /// </summary>
        [Tooltip("Which layers will block the camera moving through them.")]
        public LayerMask blockCamera;
        /// <summary>
        /// Child object whose local position and look direction are rebuilt every placement frame.
        /// </summary>
        [Tooltip("The pivot point for the camera up and down.")]
        public GameObject cameraPivot;
        /// <summary>
        /// Carries the Camera and post-processing components. Its local rotation is what shaking
        /// and the rest easing act on.
        /// </summary>
        [Tooltip("The pivot point for the camera up and down.")]
        public GameObject theCamera;


        /// <summary>
        /// Layer mask for the aim assist sphere cast.
        /// </summary>
        [Tooltip("These layers will be aim assisted onto.")]
        public LayerMask validAimTargets;
        /// <summary>
        /// Overwritten on each AimAssist call from the auto-aim mode.
        /// </summary>
        [Tooltip("The radius of the aim assist out of the player, larger radius will capture more enemies.")]
        private float aimAssistRadius = 1.0f;
        /// <summary>
        /// aimAssistStrength is this times aimAssistTimer, so the pull on the player's facing ramps
        /// up from zero.
        /// </summary>
        [Tooltip("The speed that the aim assist will lerp towards the aim target")]
        public float aimAssistSpeed = 3.0f;
        /// <summary>
        /// The lerp factor rate used to turn the player toward aimTarget, recomputed each AimAssist
        /// call.
        /// </summary>
        private float aimAssistStrength;
        /// <summary>
        /// Reset to 0 whenever the sphere cast finds a new transform or nothing; eases toward 1
        /// while the same transform stays hit.
        /// </summary>
        private float aimAssistTimer;
        /// <summary>
        /// The last transform found by the aim assist sphere cast; it is compared each call to
        /// detect a change of target.
        /// </summary>
        private Transform aimTarget;
        /// <summary>
        /// The Flatten of the direction from the player to aimTarget, which the player's fwd is
        /// eased toward.
        /// </summary>
        private Vector3 aimDir;


        #endregion

        #region Private Variables for Setup/Updates
        // set in inspector for debugging.
        public bool debugThisTargeting = false;
        /// <summary>
        /// Turns on the ray drawing and log lines in CheckForWalls.
        /// </summary>
        public bool debugThisWallDetection = false;

        /// <summary>
        /// Eased toward 6 while dodging and toward 1 otherwise. It starts at 0, so the first chase
        /// frames after load barely move the rig.
        /// </summary>
        private float dodgeChaseSpeedModifier;
        private float chaseSpeedModifier;

        /// <summary>
        /// While true, CameraInput skips yaw input and AttempTarget runs Targeting instead of
        /// NotTargeting.
        /// </summary>
        [HideInInspector]
        public bool targeting;
        /// <summary>
        /// Set by ThirdPersonShooterTargeting to a point 5 units ahead of the player, raised by
        /// lookAtOffset.
        /// </summary>
        [HideInInspector]
        public Vector3 psuedoTargetPosition;

        /// <summary>
        /// Start registers this as screenshotCamera, or destroys it if one is already registered.
        /// </summary>
        [Header("Screenshot Cam")]
        public ScreenShotCameraControl ssCam;

        // Ground Offset / Zoom

        float targetHeightOffsetClose = 1;
        /// <summary>
        /// With close 1, far 16 and scale 60, a target 30 units away gives normalized 0.5 and a
        /// look-at drop of 8.5 below the target.
        /// </summary>
        float targetHeightOffsetFar = 16;
        /// <summary>
        /// Distance that maps to the far height offset. Mathf.Lerp clamps the factor, so targets
        /// beyond 60 still use 16.
        /// </summary>
        float targetDistanceScale = 60;
        /// <summary>
        /// Lifts the wall offset target when the camera was close to the player horizontally. It
        /// blends toward wallHeightOffsetFar as cameraDistScaled grows.
        /// </summary>
        float wallHeightOffsetClose = 11;

        /// <summary>
        /// Clamped goal for groundOffset. In a custom zone it is overwritten with
        /// groundOffsetCustomZone every frame.
        /// </summary>
        [HideInInspector]
        public float groundOffsetTarget;
        /// <summary>
        /// While true, CameraInput ignores both yaw and zoom input, and NotTargeting and DeadUpdate
        /// slow their look-at easing.
        /// </summary>
        [HideInInspector]
        public bool groundOffsetCustom = false;
        /// <summary>
        /// Height that groundOffsetTarget is forced to inside a custom zone, bypassing the min and
        /// max clamp.
        /// </summary>
        [HideInInspector]
        public float groundOffsetCustomZone;
        /// <summary>
        /// Lerp rate toward the custom zone height, further scaled by deltaTime and gameTimeScalar.
        /// </summary>
        [HideInInspector]
        public float groundOffsetCustomSpeed;

        /// <summary>
        /// When above 0, NotTargeting shifts the look-at goal by camOffsetCustomDir times this
        /// amount.
        /// </summary>
        [HideInInspector]
        public float camOffsetCustomMod = 0;
        /// <summary>
        /// Direction of that look-at shift; only its product with camOffsetCustomMod is used.
        /// </summary>
        [HideInInspector]
        public Vector3 camOffsetCustomDir = Vector3.zero;

        // private references
        private Camera theCameraCom;

        /// <summary>
        /// Rebuilt as (0, groundOffset, -distance) before each pivot placement.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraOffset;
        /// <summary>
        /// The smoothed point the pivot looks at. cameraLookAtOffsetMod is the goal it eases
        /// toward.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraLookAtOffset;
        /// <summary>
        /// Goal for cameraLookAtOffset. NotTargeting rebuilds it from the player unless
        /// customLookAtPoint is set, in which case CutsceneUpdate eases it toward that point
        /// instead.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraLookAtOffsetMod;
        /// <summary>
        /// Smoothed wall push. Placement subtracts a quarter of it from the pivot's world position.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraPivotWallOffset;
        /// <summary>
        /// Raw push from the latest wall probe. It decays toward zero when neither probe hits.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraPivotWallOffsetTarget;
        /// <summary>
        /// Stored after placement so CheckForWalls can scale wall height by last frame's horizontal
        /// distance.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraPivotPosLastFrame;
        /// <summary>
        /// From the player to the pivot; the wall probes are cast along it.
        /// </summary>
        [HideInInspector]
        public Vector3 cameraDirectionFromPlayer;
        /// <summary>
        /// Scratch copy of the pivot's local position used for clamping.
        /// </summary>
        [HideInInspector]
        public Vector3 tempPivotPos;

        private Quaternion rotation;
        /// <summary>
        /// Latches on when the rig drifts past distanceThreshold, and stays on until
        /// ReturnToStandardPosition closes the gap to 0.01.
        /// </summary>
        private bool returningToStandardPos;
        private bool returningToStandardRotation;
        /// <summary>
        /// When true, PlayingLateUpdate skips the position chase. CutsceneUpdate does not check it.
        /// </summary>
        [HideInInspector]
        public bool freezeReturning;
        /// <summary>
        /// Kept between frames. If no controller branch assigns it, the previous frame's yaw is
        /// applied again.
        /// </summary>
        private float tempYRot;
        /// <summary>
        /// Starting field of view captured in Start; every FOV shift is relative to it.
        /// </summary>
        private float orgFOV;
        private float modFOV;
        private float dodgeFOV;
        private float deadFOV;
        /// <summary>
        /// Length of both wall probes, fixed in Start from the starting pivot distance plus 1.5.
        /// </summary>
        private float maxCameraDist;
        /// <summary>
        /// Last frame's horizontal pivot-to-player distance divided by distance + 1.5. It is the
        /// blend factor for wall height.
        /// </summary>
        private float cameraDistScaled;
        /// <summary>
        /// Smoothed look-at follow rate; it eases toward its goal at rate 2 so switching between
        /// dodge and normal follow does not jump.
        /// </summary>
        private float followModSpeed;
        /// <summary>
        /// From 1.5 above the player to the camera. Below 1.25 the character art is hidden; below 2
        /// depth of field can be turned off.
        /// </summary>
        private float distancePlayerCamera;
        private RaycastHit rayHit;
        /// <summary>
        /// When set, CutsceneUpdate eases the look-at goal toward this transform, and NotTargeting
        /// stops rebuilding the goal from the player.
        /// </summary>
        [HideInInspector]
        public Transform customLookAtPoint;

        float targetHeightOffset;
        float targetDistanceNormalized;
        float wallHeightOffset;
        /// <summary>
        /// Never assigned here, so it stays 0 and wall height runs from 11 down to 0.
        /// </summary>
        float wallHeightOffsetFar;
        float wallDistanceNormalized;

        /// <summary>
        /// Locked target. MaintainCurrentTarget drops it once it is more than 10 units past its own
        /// targetDistance from the rig.
        /// </summary>
        [HideInInspector]
        public TargetableObject currentTarget;
        /// <summary>
        /// Only overwritten when FindPotentialTarget ends with exactly one candidate; otherwise the
        /// previous value stays.
        /// </summary>
        [HideInInspector]
        public TargetableObject potentialTarget;
        [HideInInspector]
        public TargetableObject potentialTargetCandidate;
        /// <summary>
        /// Two lists are kept so one can be iterated while removals go to the other, and the
        /// survivor list is copied back after each filter pass.
        /// </summary>
        private List<TargetableObject> potentialTargets = new List<TargetableObject>();
        private List<TargetableObject> tempPotentialTargets = new List<TargetableObject>();


        /// <summary>
        /// Sampled from 0 to 1 over a shake's lifetime and multiplied by the shake violence.
        /// </summary>
        [Header("Cam Shake")]
        public AnimationCurve shakeStrBig;
        /// <summary>
        /// Camera local rotation captured in Start. Both shaking and the idle easing pull back
        /// toward it.
        /// </summary>
        Quaternion camRestingPoint;
        /// <summary>
        /// Stays set after the coroutine finishes, so CamShake keeps comparing new violence against
        /// the last frame's intensity of the most recent shake.
        /// </summary>
        IEnumerator camShakeRoutine;
        /// <summary>
        /// True while CamShaking runs; Update skips its rest easing then.
        /// </summary>
        bool camShaking;
        float camShakeStrLast;

        /// <summary>
        /// Set by StartCinematicCam and cleared by EndCinematicCam.
        /// </summary>
        bool cinematicCam = false;
        /// <summary>
        /// Chooses between following the player and a fixed point in CinematicCamUpdate.
        /// </summary>
        bool cinematicUsePlayerPos = false;
        Vector3 cinematicCamPos = Vector3.zero;
        Vector3 cinematicCamLookDir = Vector3.zero;

        public Transform[] customCamPositions;
        public Transform[] customCamLookDirs;

        #endregion

        /// <summary>
        /// Snaps the rig behind the player, claims the camRig and screenshotCamera slots, applies
        /// or picks the post-processing profile and derives FOV and distance values from the
        /// starting setup.
        /// </summary>
        void Start()
        {
            AssumeStartingPosition();

            // A later instance destroys its own GameObject, but Destroy is deferred to the end of
            // the frame, so the rest of Start still runs on it.
            if (camRig == null)
            {
                camRig = this;
            }
            else
            {
                Debug.Log("Duplicate Cam rig. Deleting Duplicate.");
                Destroy(gameObject);
            }

            // If a screenshot camera is already registered, only this rig's ssCam object is
            // destroyed.
            if(screenshotCamera == null)
            {
                screenshotCamera = ssCam;
            }
            else
            {
                Debug.Log("Duplicate Screen shot camera. Deleting Duplicate.");
                Destroy(ssCam.gameObject);
            }

            // An existing profile is pushed onto the camera's PostProcessingBehaviour; otherwise
            // the default from optionsInterface becomes the current one, and the camera component
            // is left untouched.
            if (currentPostProcessingProfile != null)
            {
                theCamera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = currentPostProcessingProfile;
            }
            else
            {
                currentPostProcessingProfile = optionsInterface.defaultProfile;
            }

            // The zoom goal starts at the inspector height so CameraInput does not ease away from
            // it on the first frame.
            groundOffsetTarget = groundOffset;
            theCameraCom = theCamera.GetComponent<Camera>();
            orgFOV = theCameraCom.fieldOfView;
            // The three shifted FOVs are fixed here from the camera's FOV at Start, so later
            // changes to the shift fields have no effect.
            modFOV = orgFOV + targetFOVShift;
            dodgeFOV = orgFOV + dodgeFOVShift;
            deadFOV = orgFOV + deadFOVShift;
            // The cast length is the starting distance from one unit above the rig to the pivot,
            // plus 1.5.
            maxCameraDist = Vector3.Distance(pos + Vector3.up, cameraPivot.transform.position) + 1.5f;
            // Captured before any shake so the rest rotation is the camera's authored local
            // rotation.
            camRestingPoint = theCamera.transform.localRotation;
            // Seeds both the look-at point and its goal at the player's head height so the first
            // frames do not sweep in from the origin.
            cameraLookAtOffsetMod = thePlayer.transform.position;
            cameraLookAtOffsetMod.y += lookAtOffset;
            cameraLookAtOffset = cameraLookAtOffsetMod;
            // Run again after setup. The first call used the rig's old forward for the offset;
            // this one uses the rotation copied from the player.
            AssumeStartingPosition();
        }

        /// <summary>
        /// Playing and Cutscene share PlayingUpdate, and Dead has its own update. In any other
        /// state only the rest easing below runs.
        /// </summary>
        void Update()
        {
            if (currentState == gameState.Playing)
            {
                PlayingUpdate();
            }
            if (currentState == gameState.Cutscene)
            {
                PlayingUpdate();
            }
            if (currentState == gameState.Dead)
            {
                DeadUpdate();
            }

            // Pulls the camera back toward its rest rotation at a rate of deltaTime ×
            // gameTimeScalar whenever no shake coroutine is running.
            if (!camShaking)
            {
                theCamera.transform.localRotation = Quaternion.Lerp(theCamera.transform.localRotation, camRestingPoint, Time.deltaTime * gameTimeScalar);
            }
        }

        /// <summary>
        /// Positions the pivot after the player has moved this frame. The Dead state places the
        /// pivot inside DeadUpdate instead.
        /// </summary>
        void LateUpdate()
        {
            if (currentState == gameState.Playing)
            {
                PlayingLateUpdate();
            }
            if (currentState == gameState.Cutscene)
            {
                CutsceneUpdate();
            }
        }

        /// <summary>
        /// Reads input, applies aim assist, updates targeting and eases the field of view for the
        /// current frame.
        /// </summary>
        void PlayingUpdate()
        {
            // Camera Input
            if(currentState != gameState.Cutscene)
            {
                CameraInput();
            }
            

            // Attacking overrides setting the camera motion
            if (thePlayer.attacking)
            {
                // Only while the player is attacking. It can turn the player's facing before
                // targeting sets the weapon point.
                AimAssist();
            }
            if (currentTarget != null)
            {
                MaintainCurrentTarget();
            }
            else
            {
                // Runs on every frame with no locked target. Targeting therefore clears any newly
                // set currentTarget unless something sets this back to true first.
                canTargetEntities = false;

                // These only matter if we are not currently targeting something.
                if (!thePlayer.dodging)
                {
                    // Focus and unfocus only apply when not dodging, so the dodge FOV is not
                    // fought by the focus FOV.
                    if (thePlayer.focused)
                    {
                        FocusFOV();
                    }
                    else
                    {
                        UnFocusFOV();
                    }
                }

                if (thePlayer.dodging)
                {
                    DodgeFOV();
                }
                else
                {
                    UnDodgeFOV();
                }
            }

            // Runs after the FOV helpers, so Targeting or NotTargeting gets the last FOV lerp of
            // the frame.
            AttempTarget();
        }

        /// <summary>
        /// Chases the player, rebuilds the pivot offset, applies the wall push, clamps the pivot
        /// and then handles character fading and depth of field.
        /// </summary>
        void PlayingLateUpdate()
        {
            // Follow Player Position
            if (!freezeReturning)
            {
                // Dodging forces the chase every frame. Otherwise the chase starts only once the
                // rig has drifted past distanceThreshold.
                if (returningToStandardPos || thePlayer.dodging)
                {
                    ReturnToStandardPosition();

                }
                else
                {
                    if (Vector3.Distance(pos, thePlayer.pos) > distanceThreshold)
                    {
                        returningToStandardPos = true;
                    }
                }
            }
            // Set offsets

            cameraOffset = Vector3.zero;
            // The pivot offset is rebuilt from scratch each frame, so the wall push and the clamps
            // never accumulate across frames.
            cameraOffset.z -= distance;
            cameraOffset.y = groundOffset;
            cameraPivot.transform.localPosition = cameraOffset;
            // LookAt comes before CheckForWalls, so the probes use the unpushed pivot position.
            cameraPivot.transform.LookAt(cameraLookAtOffset, Vector3.up);
            CheckForWalls();
            cameraPivot.transform.position -= cameraPivotWallOffset * .25f;


            // Clamps the local pivot: z at most -0.5, x at least -0.5, y at least 1. For example
            // (-0.8, 0.5, -0.3) becomes (-0.5, 1, -0.5).
            tempPivotPos = cameraPivot.transform.localPosition;

            if (cameraPivot.transform.localPosition.z > -.5f)
            {
                tempPivotPos.z = -.5f;
            }

            if (cameraPivot.transform.localPosition.x < -.5f)
            {
                tempPivotPos.x = -.5f;
            }

            if (cameraPivot.transform.localPosition.y < 1f)
            {
                tempPivotPos.y = 1f;
            }

            cameraPivot.transform.localPosition = tempPivotPos;

            // TRY TO PIN STANDARD OR TARGET POSITION
            tempPivotPos = cameraPivot.transform.localPosition;
            // If the pivot still ends up within 1.8 world units of the player, it is moved a
            // further 0.5 back along local z.
            if (Vector3.Distance(cameraPivot.transform.position, thePlayer.pos) < 1.8f)
            {
                tempPivotPos.z = tempPivotPos.z - .5f;
                cameraPivot.transform.localPosition = tempPivotPos;
            }

            // Remember this position so next frame we can know how far away from player we were. 
            cameraPivotPosLastFrame = cameraPivot.transform.position;

            // Set fade direction
            distancePlayerCamera = Vector3.Distance(thePlayer.pos + Vector3.up * 1.5f, theCamera.transform.position);

            if (distancePlayerCamera <= 1.25f)
            {
                // Hides the player's art object when the camera is within 1.25 units so the view
                // is not filled by the model.
                thePlayer.characterArtAnim.transform.gameObject.SetActive(false);
            }
            else
            {
                thePlayer.characterArtAnim.transform.gameObject.SetActive(true);
            }

            // PlayerPrefs.GetInt returns 0 when the key is missing, so depth of field is left
            // alone unless "DoFMode" was saved as non-zero. The change is written to the shared
            // profile object.
            if (PlayerPrefs.GetInt("DoFMode") != 0)
            {
                if(distancePlayerCamera <= 2f)
                {
                    currentPostProcessingProfile.depthOfField.enabled = false;
                }
                else
                {
                    currentPostProcessingProfile.depthOfField.enabled = true;
                }
            }
        }

        /// <summary>
        /// Same chase and placement as PlayingLateUpdate, without the freezeReturning check and
        /// without fading or depth of field, plus easing toward a custom look-at point.
        /// </summary>
        void CutsceneUpdate()
        {
            // Follow Player Position
            if (returningToStandardPos || thePlayer.dodging)
            {
                ReturnToStandardPosition();

            }
            else
            {
                if (Vector3.Distance(pos, thePlayer.pos) > distanceThreshold)
                {
                    returningToStandardPos = true;
                }
            }

            // Set offsets

            cameraOffset = Vector3.zero;
            cameraOffset.z -= distance;
            cameraOffset.y = groundOffset;
            cameraPivot.transform.localPosition = cameraOffset;
            cameraPivot.transform.LookAt(cameraLookAtOffset, Vector3.up);
            CheckForWalls();
            cameraPivot.transform.position -= cameraPivotWallOffset * .25f;


            tempPivotPos = cameraPivot.transform.localPosition;

            if (cameraPivot.transform.localPosition.z > -.5f)
            {
                tempPivotPos.z = -.5f;
            }

            if (cameraPivot.transform.localPosition.x < -.5f)
            {
                tempPivotPos.x = -.5f;
            }

            if (cameraPivot.transform.localPosition.y < 1f)
            {
                tempPivotPos.y = 1f;
            }

            cameraPivot.transform.localPosition = tempPivotPos;

            // TRY TO PIN STANDARD OR TARGET POSITION
            tempPivotPos = cameraPivot.transform.localPosition;
            if (Vector3.Distance(cameraPivot.transform.position, thePlayer.pos) < 1.8f)
            {
                tempPivotPos.z = tempPivotPos.z - .5f;
                cameraPivot.transform.localPosition = tempPivotPos;
            }

            // Remember this position so next frame we can know how far away from player we were. 
            cameraPivotPosLastFrame = cameraPivot.transform.position;

            // The goal moves toward the custom point at a rate of deltaTime × 1. NotTargeting then
            // eases the actual look-at and FOV, leaving the goal alone because customLookAtPoint
            // is set.
            if(customLookAtPoint != null)
            {
                cameraLookAtOffsetMod = Vector3.Lerp(cameraLookAtOffsetMod, customLookAtPoint.position, Time.deltaTime * 1);
                NotTargeting();
            }

        }

        /// <summary>
        /// Runs from Update while dead. It chases the player, orbits, places the pivot and looks at
        /// the player while easing toward the dead FOV.
        /// </summary>
        void DeadUpdate()
        {
            ReturnToStandardPosition();
            // Orbits the rig around world Y at 5 degrees per second, not scaled by gameTimeScalar.
            transform.Rotate(Vector3.up * Time.deltaTime * 5, Space.World);

            cameraOffset = Vector3.zero;
            cameraOffset.z -= distance;
            cameraOffset.y = groundOffset;
            cameraPivot.transform.localPosition = cameraOffset;
            // No LookAt precedes the wall check here, so the probes use the pivot's position set
            // just above with last frame's orientation.
            CheckForWalls();

            cameraPivot.transform.position -= cameraPivotWallOffset * .25f;

            cameraLookAtOffsetMod = thePlayer.transform.position;
            cameraLookAtOffsetMod.y += lookAtOffset;
            // Look-at easing rate is 15 while dodging, 1 in a custom zone and 5 otherwise, each
            // scaled by deltaTime × gameTimeScalar.
            if (cameraLookAtOffset != cameraLookAtOffsetMod)
            {
                if (thePlayer.dodging)
                {
                    cameraLookAtOffset = Vector3.Lerp(cameraLookAtOffset, cameraLookAtOffsetMod, Time.deltaTime * gameTimeScalar * 15);
                }
                else if (groundOffsetCustom)
                {
                    cameraLookAtOffset = Vector3.Lerp(cameraLookAtOffset, cameraLookAtOffsetMod, Time.deltaTime * gameTimeScalar * 1);
                }
                else
                {
                    cameraLookAtOffset = Vector3.Lerp(cameraLookAtOffset, cameraLookAtOffsetMod, Time.deltaTime * gameTimeScalar * 5);
                }
            }
            cameraPivot.transform.LookAt(cameraLookAtOffset, Vector3.up);

            // Zooming
            if (theCameraCom.fieldOfView != deadFOV)
            {
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, deadFOV, Time.deltaTime * gameTimeScalar * 2);
            }
        }

        /// <summary>
        /// Moves the rig's position toward the player by a lerp factor of deltaTime × chaseSpeed ×
        /// dodgeChaseSpeedModifier. At 60 fps with chaseSpeed 1 and the modifier at 6 it closes 10%
        /// of the gap per frame.
        /// </summary>
        void ReturnToStandardPosition()
        {
            if (thePlayer.dodging)
            {

                // The modifier itself eases at deltaTime × gameTimeScalar, so a dodge speeds the
                // chase up gradually rather than at once.
                dodgeChaseSpeedModifier = Mathf.Lerp(dodgeChaseSpeedModifier, 6f, Time.deltaTime * gameTimeScalar);
                pos = Vector3.Lerp(pos, thePlayer.pos, Time.deltaTime * chaseSpeed * dodgeChaseSpeedModifier);
            }
            else
            {
                dodgeChaseSpeedModifier = Mathf.Lerp(dodgeChaseSpeedModifier, 1f, Time.deltaTime * gameTimeScalar);
                pos = Vector3.Lerp(pos, thePlayer.pos, Time.deltaTime * chaseSpeed * dodgeChaseSpeedModifier);
            }


            

            // The latch clears only within 0.01 units, so the chase keeps running through small
            // residual gaps.
            if (Vector3.Distance(pos, thePlayer.pos) <= .01f)
            {
                returningToStandardPos = false;
            }
        }

        /// <summary>
        /// Applies yaw and zoom input, or forces the custom zone height. Controller type is read
        /// from the last active controller's name.
        /// </summary>
        void CameraInput()
        {
            if (groundOffsetCustom)
            {
                // Inside a custom zone the input branch is skipped entirely, so neither yaw nor
                // zoom input applies there.
                groundOffsetTarget = groundOffsetCustomZone;
                groundOffset = Mathf.Lerp(groundOffset, groundOffsetTarget, Time.deltaTime * gameTimeScalar * groundOffsetCustomSpeed);
            }
            else
            {
                //rotation
                if (!targeting)
                {
                    if(rewiredInput.controllers.GetLastActiveController() != null)
                    {
                        // Names containing "X" use the controller speed and sensitivity; names
                        // containing Keyboard or Mouse use the mouse values; any other name leaves
                        // tempYRot unchanged.
                        if (rewiredInput.controllers.GetLastActiveController().name.Contains("X"))
                        {
                            if (WitchThief.Options.OptionsInterface.toggleInvertH)
                            {
                                tempYRot = thePlayer.rewiredInput.GetAxis("LookHorizontal") * (-controllerRotationSpeed * WitchThief.Options.OptionsInterface.cLookSensitivity) * thePlayer.weaponRotationModifier * Time.deltaTime;
                            }
                            else
                            {
                                tempYRot = thePlayer.rewiredInput.GetAxis("LookHorizontal") * (controllerRotationSpeed * WitchThief.Options.OptionsInterface.cLookSensitivity) * thePlayer.weaponRotationModifier * Time.deltaTime;
                            }

                        }
                        else if (rewiredInput.controllers.GetLastActiveController().name.Contains("Keyboard") || rewiredInput.controllers.GetLastActiveController().name.Contains("Mouse"))
                        {
                            if (WitchThief.Options.OptionsInterface.toggleInvertH)
                            {
                                tempYRot = thePlayer.rewiredInput.GetAxis("LookHorizontal") * (-mouseRotationSpeed * WitchThief.Options.OptionsInterface.mouseSensitivity) * thePlayer.weaponRotationModifier * Time.deltaTime;
                            }
                            else
                            {
                                tempYRot = thePlayer.rewiredInput.GetAxis("LookHorizontal") * (mouseRotationSpeed * WitchThief.Options.OptionsInterface.mouseSensitivity) * thePlayer.weaponRotationModifier * Time.deltaTime;
                            }

                        }
                    }

                    


                    // Yaw turns the whole rig, and the pivot follows as its child.
                    transform.Rotate(0, tempYRot, 0);
                }


                // heightOffset
                if (rewiredInput.controllers.GetLastActiveController() != null)
                {
                    if (rewiredInput.controllers.GetLastActiveController().name.Contains("X"))
                    {
                        // Stick zoom has a 0.8 dead zone; scroll input has none.
                        if (thePlayer.rewiredInput.GetAxis("ZoomCamera") >= .8f || thePlayer.rewiredInput.GetAxis("ZoomCamera") <= -.8f)
                        {
                            if (WitchThief.Options.OptionsInterface.toggleInvertY)
                            {
                                groundOffsetTarget -= thePlayer.rewiredInput.GetAxis("ZoomCamera") * controllerHeightSpeed;
                            }
                            else
                            {
                                groundOffsetTarget += thePlayer.rewiredInput.GetAxis("ZoomCamera") * controllerHeightSpeed;
                            }

                        }
                    }
                    else if (rewiredInput.controllers.GetLastActiveController().name.Contains("Keyboard") || rewiredInput.controllers.GetLastActiveController().name.Contains("Mouse"))
                    {
                        // The mouse and keyboard branch uses the opposite sign from the controller
                        // branch for the same invert setting.
                        if (WitchThief.Options.OptionsInterface.toggleInvertY)
                        {
                            groundOffsetTarget += thePlayer.rewiredInput.GetAxis("ZoomCamera") * mouseHeightSpeed;
                        }
                        else
                        {
                            groundOffsetTarget -= thePlayer.rewiredInput.GetAxis("ZoomCamera") * mouseHeightSpeed;
                        }

                    }
                }
                


                // Clamps the goal, not groundOffset, so the eased height approaches but never
                // crosses these bounds from input.
                if (groundOffsetTarget > groundOffsetMax)
                {
                    groundOffsetTarget = groundOffsetMax;
                }

                if (groundOffsetTarget < groundOffsetMin)
                {
                    groundOffsetTarget = groundOffsetMin;
                }

                // Height eases toward the goal at rate 3 × deltaTime × gameTimeScalar.
                groundOffset = Mathf.Lerp(groundOffset, groundOffsetTarget, Time.deltaTime * gameTimeScalar * 3);
            }
        }

        /// <summary>
        /// Sphere-casts forward from the weapon point and turns the player's facing toward whatever
        /// aim target it hits, with the pull growing the longer the same target stays hit.
        /// </summary>
        void AimAssist()
        {
            Ray ray = new Ray(thePlayer.weaponPoint.position,thePlayer.transform.forward);

            // Soft uses radius 1.5, Strong 4 and Absolute 10.5, while Off returns before any cast.
            // A mode outside these four keeps the previous radius.
            if (WitchThief.Options.OptionsInterface.currentAutoAim == WitchThief.Options.OptionsInterface.AutoAimMode.Soft)
            {
                aimAssistRadius = 1.5f;
            }
            else if (WitchThief.Options.OptionsInterface.currentAutoAim == WitchThief.Options.OptionsInterface.AutoAimMode.Strong)
            {
                aimAssistRadius = 4f;
            }
            else if (WitchThief.Options.OptionsInterface.currentAutoAim == WitchThief.Options.OptionsInterface.AutoAimMode.Absolute)
            {
                aimAssistRadius = 10.5f;
            }
            else if (WitchThief.Options.OptionsInterface.currentAutoAim == WitchThief.Options.OptionsInterface.AutoAimMode.Off)
            {
                // nothing, thank you, come again.
                return;
            }
            RaycastHit aimHit;
            // Casts up to 100 units along the player's forward against validAimTargets only.
            if (Physics.SphereCast(ray, aimAssistRadius,out aimHit, 100, validAimTargets))
            {
                // A different transform restarts the ramp, so switching targets starts with no
                // pull.
                if (aimHit.transform != aimTarget)
                {
                    aimTarget = aimHit.transform;
                    aimAssistTimer = 0;
                }
                
            }
            else
            {
                // With nothing hit the target and ramp reset, and the player's facing is left
                // alone.
                aimTarget = null;
                aimAssistTimer = 0;
                return;
            }

            // Strength uses the timer from before this frame's update, so the first frame on a new
            // target applies 0 pull. At 60 fps the timer then reaches about 0.008, giving a
            // strength of about 0.025 with speed 3.
            aimAssistStrength = aimAssistSpeed * aimAssistTimer;
            aimAssistTimer = Mathf.Lerp(aimAssistTimer, 1, Time.deltaTime * gameTimeScalar * .5f);
            aimDir = Flatten(aimTarget.position - thePlayer.pos);
            // Eases the player's fwd toward the flattened aim direction at deltaTime ×
            // gameTimeScalar × strength.
            thePlayer.fwd = Vector3.Lerp(thePlayer.fwd, aimDir, Time.deltaTime * gameTimeScalar * aimAssistStrength);
        }

        /// <summary>
        /// Probes from two units above the player toward the pivot, first with a sphere and then
        /// with a ray, and turns any hit into a smoothed push vector.
        /// </summary>
        void CheckForWalls()
        {
            cameraDirectionFromPlayer = cameraPivot.transform.position - thePlayer.pos;

            if (debugThisWallDetection)
            {
                Debug.DrawRay(thePlayer.pos + Vector3.up, cameraDirectionFromPlayer, Color.red);
            }

            // Heights are zeroed so the wall distance is horizontal. The player position in the
            // scale below is not flattened.
            Vector3 flattenCameraPosition = cameraPivot.transform.position;
            flattenCameraPosition.y = 0;
            Vector3 flattenCameraPositionLastFrame = cameraPivotPosLastFrame;
            flattenCameraPositionLastFrame.y = 0;
            // Example: last frame 3 units away with distance 5 gives 3 / 6.5 ≈ 0.46.
            cameraDistScaled = Vector3.Distance(flattenCameraPositionLastFrame, thePlayer.pos) / (distance + 1.5f);



            // Spherecast near the player to detect if the camera is super close to a wall
            if (Physics.SphereCast(thePlayer.pos + Vector3.up * 2f, wallDetectionSphereRadius, cameraDirectionFromPlayer, out rayHit, maxCameraDist, blockCamera))
            {
                if (debugThisWallDetection)
                {
                    Debug.Log("Little SPHERE: Something between player and camera");
                }

                // Both hit branches compute the same push; only which probe found the hit differs.
                Vector3 flattenRayHitPoint = rayHit.point;
                flattenRayHitPoint.y = 0;
                // The horizontal gap between the hit point and the pivot, so a wall close to the
                // player gives a large push.
                float wallDist = Vector3.Distance(flattenRayHitPoint, flattenCameraPosition);
                cameraPivotWallOffsetTarget = Flatten(cameraDirectionFromPlayer) * wallDist * wallOffset;
                wallDistanceNormalized = cameraDistScaled;
                // With the far value at 0, a scale of 0.46 adds about 11 × 0.54 ≈ 5.9 to y.
                // Callers subtract a quarter, lowering the pivot by about 1.5 before the local y
                // clamp at 1.
                wallHeightOffset = Mathf.Lerp(wallHeightOffsetClose, wallHeightOffsetFar, wallDistanceNormalized);
                cameraPivotWallOffsetTarget.y += wallHeightOffset;
                // Raycast at the camera to see if theres a wall between the player and the camera
            }
            else if (Physics.Raycast(thePlayer.pos + Vector3.up * 2f, cameraDirectionFromPlayer, out rayHit, maxCameraDist, blockCamera))
            {
                if (debugThisWallDetection)
                {
                    Debug.Log("Raycast: Something between player and camera");
                }

                Vector3 flattenRayHitPoint = rayHit.point;
                flattenRayHitPoint.y = 0;
                float wallDist = Vector3.Distance(flattenRayHitPoint, flattenCameraPosition);
                cameraPivotWallOffsetTarget = Flatten(cameraDirectionFromPlayer) * wallDist * wallOffset;
                wallDistanceNormalized = cameraDistScaled;
                wallHeightOffset = Mathf.Lerp(wallHeightOffsetClose, wallHeightOffsetFar, wallDistanceNormalized);
                cameraPivotWallOffsetTarget.y += wallHeightOffset;
            }
            else
            {
                // Finally if there is no wall, return to standard
                if (debugThisWallDetection)
                {
                    Debug.Log("Nothing between player and Camera");
                }
                // With no hit, the target decays toward zero at rate 10 instead of snapping, so
                // the camera eases back out.
                cameraPivotWallOffsetTarget = Vector3.Lerp(cameraPivotWallOffsetTarget, Vector3.zero, Time.deltaTime * 10);
            }

            // The applied push follows its target at rate 20 × deltaTime, which is not scaled by
            // gameTimeScalar.
            cameraPivotWallOffset = Vector3.Lerp(cameraPivotWallOffset, cameraPivotWallOffsetTarget, Time.deltaTime * 4 * 5);
        }

        /// <summary>
        /// Filters targetList down to at most one candidate: it must be within maxTargetDistance,
        /// on screen away from the edges, within its own targetDistance and the nearest of those.
        /// </summary>
        void FindPotentialTarget()
        {
            if (debugThisTargeting)
            {
                Debug.Log("Finding potential target");
            }

            tempPotentialTargets.Clear();
            potentialTargets.Clear();
            potentialTargetCandidate = null;

            // Set if any target is within maxTargetDistance. When none is, every target is
            // rejected and no filtering runs.
            bool viable = false;

            // declaring the temp array for now
            TargetableObject[] translatedArray = targetList.ToArray();
            if(debugThisTargeting)
            {
                Debug.Log("Targets length " + translatedArray.Length);
            }
            // Scan the targets first to see if we even have some potential targets
            if (translatedArray.Length > 0)
            {
                // Do distance checks for the overall maximums too
                foreach (TargetableObject t in translatedArray)
                {
                    // Distances are measured from the rig's position, not the camera or the
                    // player.
                    if (Vector3.Distance(t.pos, pos) <= maxTargetDistance)
                    {
                        viable = true;
                    }
                }

                // Alright, we found some within viable distance (still need to see if close enough to their limits)
                if (viable)
                {
                    // Add our targets into the potentialTargets list to reference
                    tempPotentialTargets.AddRange(translatedArray);
                    // Works on a copy so targets can be removed from tempPotentialTargets while
                    // potentialTargets is iterated.
                    potentialTargets = new List<TargetableObject>(tempPotentialTargets);

                    // see if they are too far laterally off camera center. X and Y (on screen) are space delinated 0 to 1 float representing the % of the screen space it takes up
                    Vector3 normalizedWorldToScreenPos = Vector3.zero;

                    // Lets keep track of the closest candidate, start them at infinity distance. 
                    float distanceFromPivot = float.PositiveInfinity;


                    if (potentialTargets.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        foreach (TargetableObject target in potentialTargets)
                        {
                            // Viewport x and y run 0 to 1 across the screen, and z is the distance
                            // in front of the camera.
                            normalizedWorldToScreenPos = theCameraCom.WorldToViewportPoint(target.pos);

                            // if too close to the edge of the screen or behind the camera
                            if (normalizedWorldToScreenPos.x > 0.95f || normalizedWorldToScreenPos.x < .05f ||
                                normalizedWorldToScreenPos.y > 0.95f || normalizedWorldToScreenPos.y < .05f ||
                                normalizedWorldToScreenPos.z < 1)
                            {
                                // Rejected if inside the outer 5% margin on any side, or less than
                                // one unit in front of the camera, which also covers anything
                                // behind it.
                                tempPotentialTargets.Remove(target);
                                potentialTargetCandidate = null;
                            }
                        }
                        potentialTargets = new List<TargetableObject>(tempPotentialTargets);

                        // see if they are too far away for their own distance constraints
                        foreach (TargetableObject target in potentialTargets)
                        {
                            // Each target's own targetDistance is an exclusive limit: a target
                            // exactly at it is removed.
                            if (Vector3.Distance(target.pos, pos) >= target.targetDistance)
                            {
                                tempPotentialTargets.Remove(target);
                            }
                        }
                        potentialTargets = new List<TargetableObject>(tempPotentialTargets);
                        // get the closest of the remaining ones. (only keep the closest one out of ones that are simliar to each other, they have to out beat each other)
                        foreach (TargetableObject target in potentialTargets)
                        {
                            // Keeps only the nearest so far. A closer target evicts the previous
                            // candidate and a farther one is removed. Remove returns false when
                            // there is no candidate yet.
                            float targetDist = Vector3.Distance(target.pos, pos);
                            if (targetDist < distanceFromPivot)
                            {
                                tempPotentialTargets.Remove(potentialTargetCandidate);
                                potentialTargetCandidate = target;
                                distanceFromPivot = targetDist;
                            }
                            else
                            {
                                tempPotentialTargets.Remove(target);
                            }
                        }
                        potentialTargets = new List<TargetableObject>(tempPotentialTargets);
                    }


                    
                }

                // only one target left? great. Just assign it to the potential target. Ding ding, thats the winner
                if(potentialTargets.Count == 1)
                {
                    // A single survivor becomes the candidate; zero survivors leave it null.
                    potentialTargetCandidate = potentialTargets[0];
                }
                else
                {
                    potentialTargetCandidate = null;
                }

                // prelimenary testing suggests the potential target is okay to assign to the potentialTarget variable.
                // error will arise from looking at an enemy and an enemy's sword hitting us.
                if (potentialTargetCandidate != null)
                {
                    // potentialTarget is only replaced by a new winner and keeps its old value
                    // when nothing qualifies.
                    potentialTarget = potentialTargetCandidate;
                }
            }
            else
            {
                if (debugThisTargeting)
                {
                    Debug.Log("No targets found");
                }
            }

        }

        /// <summary>
        /// Releases the lock when the target is more than 10 units past its own targetDistance from
        /// the rig. For a targetDistance of 15, that means beyond 25.
        /// </summary>
        void MaintainCurrentTarget()
        {
            if (currentTarget == null)
            {
                currentTarget = null;
                return;
            }

            // Check for being too far away
            if (Vector3.Distance(currentTarget.pos, pos) > currentTarget.targetDistance + 10f)
            {
                currentTarget = null;
                return;
            }


        }

        /// <summary>
        /// Runs each Playing or Cutscene frame after input and FOV easing; exactly one of the two
        /// look handlers runs.
        /// </summary>
        void AttempTarget()
        {
            if (targeting)
            {
                Targeting();
            }
            else
            {
                NotTargeting();
            }
        }

        /// <summary>
        /// Eases the look-at point toward a spot below the locked target, points the weapon at it,
        /// aligns the rig with the player and eases toward the focus FOV.
        /// </summary>
        void Targeting()
        {
            Debug.Log("Trying to Target? Is this used?");

            // Can't select if this is false (video settings);
            if (!canTargetEntities)
            {
                // A disabled setting drops the lock, and the check below then switches targeting
                // off.
                currentTarget = null;
            }

            if (currentTarget != null)
            {
                // Scale the line of sight height target to be a bit higher when closer and a bit lower when far away.
                targetDistanceNormalized = Vector3.Distance(thePlayer.pos, currentTarget.pos) / targetDistanceScale;
                // For a target 30 units away the look-at aims 8.5 units below its position, so
                // nearer targets are looked at closer to their actual position.
                targetHeightOffset = Mathf.Lerp(targetHeightOffsetClose, targetHeightOffsetFar, targetDistanceNormalized);

                // and the transform look at is constantly updating
                if (cameraLookAtOffset != currentTarget.transform.position)
                {
                    // The comparison is against the raw target position, while the lerp goal is
                    // lowered by the height offset, so this lerp runs on nearly every frame.
                    cameraLookAtOffset = Vector3.Lerp(cameraLookAtOffset, currentTarget.transform.position - Vector3.up * targetHeightOffset, Time.deltaTime * gameTimeScalar * 5);
                }
                // When you target the front of the player should 'lean' towards the target.
                thePlayer.weaponPoint.forward = Flatten(currentTarget.transform.position - thePlayer.pos);
            }
            else
            {
                targeting = false;
                return;
            }

            // Rig rotation eases toward the player's rotation at rate 5, overriding yaw input that
            // CameraInput skips while targeting.
            if (rot != thePlayer.rot)
            {
                rot = Quaternion.Lerp(rot, thePlayer.rot, Time.deltaTime * gameTimeScalar * 5);
            }

            // Zooming
            if (theCameraCom.fieldOfView != modFOV)
            {
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, modFOV, Time.deltaTime * gameTimeScalar * 2);
            }
        }

        /// <summary>
        /// Eases the look-at point toward the player's head, or toward a custom goal, restores the
        /// normal FOV and points the weapon along the player's facing.
        /// </summary>
        void NotTargeting()
        {
            if (customLookAtPoint == null)
            {
                cameraLookAtOffsetMod = thePlayer.transform.position;
                // Only a positive modifier shifts the goal. Zero or negative values leave it at
                // the player's position.
                if (camOffsetCustomMod > 0)
                {
                    cameraLookAtOffsetMod += camOffsetCustomDir * camOffsetCustomMod;
                }
                cameraLookAtOffsetMod.y += lookAtOffset;
            }
            // The follow rate goes to 3× followSpeed while dodging and 0.2× in a custom zone. It
            // blends there at rate 2 and is not scaled by gameTimeScalar.
            if (thePlayer.dodging)
            {
                followModSpeed = Mathf.Lerp(followModSpeed, followSpeed * 3f, Time.deltaTime * 2f);
            }
            else if (groundOffsetCustom)
            {
                followModSpeed = Mathf.Lerp(followModSpeed, followSpeed * .2f, Time.deltaTime * 2f);
            }
            else
            {
                followModSpeed = Mathf.Lerp(followModSpeed, followSpeed, Time.deltaTime * 2f);
            }
            if (cameraLookAtOffset != cameraLookAtOffsetMod)
            {
                cameraLookAtOffset = Vector3.Lerp(cameraLookAtOffset, cameraLookAtOffsetMod, Time.deltaTime * followModSpeed);
            }

            // Zooming
            if (theCameraCom.fieldOfView != orgFOV)
            {
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, orgFOV, Time.deltaTime * gameTimeScalar * 2);
            }
            // Resets the weapon point that Targeting may have turned toward a target.
            thePlayer.weaponPoint.forward = thePlayer.fwd;
        }

        /// <summary>
        /// Each FOV helper lerps toward its own goal at rate 2 × deltaTime × gameTimeScalar, except
        /// the dodge one, which uses 0.4.
        /// </summary>
        void FocusFOV()
        {
            if (theCameraCom.fieldOfView != modFOV)
            {
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, modFOV, Time.deltaTime * gameTimeScalar * 2);
            }
        }
        void UnFocusFOV()
        {
            if (theCameraCom.fieldOfView != orgFOV)
            {
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, orgFOV, Time.deltaTime * gameTimeScalar * 2);
            }
        }
        void DodgeFOV()
        {
            if (theCameraCom.fieldOfView != dodgeFOV)
            {
                // The slow 0.4 rate makes the dodge zoom gradual. With orgFOV 60, a dodge moves
                // the FOV toward 40.
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, dodgeFOV, Time.deltaTime * gameTimeScalar * .4f);
            }
        }

        void UnDodgeFOV()
        {
            if (theCameraCom.fieldOfView != orgFOV)
            {
                theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, orgFOV, Time.deltaTime * gameTimeScalar * 2);
            }
        }


        /// <summary>
        /// Places a pseudo target five units ahead of the player at look-at height and aligns the
        /// weapon point with the player's facing.
        /// </summary>
        void ThirdPersonShooterTargeting()
        {
            if(debugThisTargeting)
            {
                Debug.Log("Third person Targeting");
            }
            
            psuedoTargetPosition = thePlayer.pos + thePlayer.fwd * 5;
            psuedoTargetPosition.y += lookAtOffset;
            thePlayer.weaponPoint.forward = thePlayer.fwd;
        }

        /// <summary>
        /// Snaps the rig behind the player and copies the player's rotation.
        /// </summary>
        public void AssumeStartingPosition()
        {
            // The offset uses the rig's forward before rot is replaced, so it reflects the rig's
            // previous orientation.
            pos = thePlayer.pos + transform.forward * -5f;
            rot = thePlayer.rot;
        }

        /// <summary>
        /// Starts or replaces a camera shake. It does nothing when shaking is turned off in
        /// options.
        /// </summary>
        public void CamShake(float shakeDuration, float shakeFrequency, float shakeViolence)
        {
            if(!WitchThief.Options.OptionsInterface.camShakeOn)
            {
                return;
            }

            // A running or finished earlier shake whose last intensity exceeds the new violence
            // blocks the new request; otherwise the old routine is stopped and replaced.
            if (camShakeRoutine != null)
            {
                // Exit if shake is stronger than current.
                if(camShakeStrLast > shakeViolence)
                {
                    return;
                }
                StopCoroutine(camShakeRoutine);
            }

            camShakeRoutine = CamShaking(shakeDuration, shakeFrequency, shakeViolence);
            StartCoroutine(camShakeRoutine);
        }

        /// <summary>
        /// Random.Range with integer bounds excludes the upper bound, so pitch and yaw fall in 0 to
        /// 359 degrees with no roll.
        /// </summary>
        Quaternion CamShakeNewTarget()
        {
            Vector3 randomStrength = new Vector3(Random.Range(0, 360), Random.Range(0, 360), 0);
            Quaternion newTarget = Quaternion.Euler(randomStrength);
            return newTarget;
        }

        /// <summary>
        /// Each frame pulls the camera toward a random rotation at a strength taken from the curve
        /// and then back toward rest. The random goal is re-rolled every shakeFrequency seconds.
        /// </summary>
        IEnumerator CamShaking(float shakeDuration, float shakeFrequency, float shakeViolence)
        {
            float shakeTimer = shakeDuration;
            // The first new random goal comes after 0.1 seconds of game-scaled time; after that
            // shakeFrequency sets the interval.
            float shakeFrequencyTimer = .1f;
            Quaternion targetRot = Random.rotationUniform;
            // Runs 0 at the start to 1 at the end. With duration 1 and 0.25 seconds left it is
            // 0.75.
            float shakeScaledTime = Mathf.Lerp(1, 0, shakeTimer / shakeDuration);
            float shakeIntensity = shakeStrBig.Evaluate(shakeScaledTime);

            camShaking = true;
            while (shakeTimer > 0)
            {
                if(shakeFrequencyTimer < 0)
                {
                    targetRot = CamShakeNewTarget();
                    shakeFrequencyTimer = shakeFrequency;
                }
                shakeScaledTime = Mathf.Lerp(1, 0, shakeTimer / shakeDuration);

                // Stored every frame so CamShake can refuse weaker requests while this one runs
                // and after it ends.
                shakeIntensity = shakeStrBig.Evaluate(shakeScaledTime) * shakeViolence;
                camShakeStrLast = shakeIntensity;

                theCamera.transform.localRotation = Quaternion.Lerp(theCamera.transform.localRotation, targetRot, Time.deltaTime * gameTimeScalar * shakeIntensity);
                // The second lerp pulls toward rest at rate 1 each frame, keeping the shake
                // centred on the rest rotation.
                theCamera.transform.localRotation = Quaternion.Lerp(theCamera.transform.localRotation, camRestingPoint, Time.deltaTime * gameTimeScalar);

                shakeFrequencyTimer -= Time.deltaTime * gameTimeScalar;
                shakeTimer -= Time.deltaTime * gameTimeScalar;
                yield return null;
            }

            // keep things snapping to place.
            theCamera.transform.localRotation = Quaternion.Lerp(theCamera.transform.localRotation, camRestingPoint, Time.deltaTime * gameTimeScalar);

            // Clearing the flag lets Update's rest easing take over from the next frame.
            camShaking = false;
            yield return null;
        }

        /// <summary>
        /// Stores a cinematic position and look direction and raises the cinematic flag.
        /// </summary>
        void StartCinematicCam(Vector3 customPos, Vector3 customLookDir)
        {
            cinematicCam = true;
            cinematicCamPos = customPos;
            cinematicCamLookDir = customLookDir;
        }

        /// <summary>
        /// Moves the rig toward a cinematic position and slowly turns the pivot toward the
        /// cinematic look direction while zooming the FOV.
        /// </summary>
        void CinematicCamUpdate()
        {
            float endZoom = 30;
            // Player mode tracks half a unit below the player at rate 3.8 and zooms to 55. Fixed
            // mode drifts at rate 0.8 and zooms to 30.
            if(cinematicUsePlayerPos)
            {
                endZoom = 55;
                cinematicCamPos = thePlayer.pos;
                cinematicCamPos.y -= .5f;
                pos = Vector3.Lerp(pos, cinematicCamPos, Time.deltaTime * 3.8f);
            }
            else
            {
                pos = Vector3.Lerp(pos, cinematicCamPos, Time.deltaTime * .8f);
            }
            // A rate of 0.02 × deltaTime turns the pivot very gradually toward the cinematic
            // direction.
            cameraPivot.transform.forward = Vector3.Lerp(cameraPivot.transform.forward,cinematicCamLookDir, Time.deltaTime * .02f);

            theCameraCom.fieldOfView = Mathf.Lerp(theCameraCom.fieldOfView, endZoom, Time.deltaTime * 4);
        }

        /// <summary>
        /// Only lowers the cinematic flag; position, pivot and FOV are left where the cinematic
        /// placed them.
        /// </summary>
        void EndCinematicCam()
        {
            cinematicCam = false;
        }
    }
}
