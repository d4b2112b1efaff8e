/*
 * Runs a free-flying photo mode that takes over from the player's camera. OnEnable copies the
 * player camera's pose, field of view, post-processing and fog, puts game and player into their
 * screenshot and inactive states, and turns the player camera off; OnDisable, reached when L
 * deactivates this object, restores normal time and play. Each Update periodically runs the
 * scene's zone checks, then sets the time scale before reading input. Outside cinematic mode the
 * game is slowed, and the keys move the camera directly and tune FOV, fog and depth of field, with
 * a click or Enter capturing; cinematic mode runs at normal speed with smoothed motion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.PostProcessing;

namespace WitchThief
{
	public class ScreenShotCameraControl : WitchThiefBehaviour
	{
		#region Fields
		/// <summary>
		/// Only ssInactive and ssPosition are assigned here; ssInactive stops all input handling in
		/// Update.
		/// </summary>
		enum ScreenshotState {ssInactive, ssPosition, ssCamera, ssPost}
		ScreenshotState currentShotState;
		Camera screenshotCam;
		PostProcessingProfile ppScreenshot;
		PostProcessingProfile ppPlayerCam;

		[Header("Time Options")]
		public float timeScaleSlow = 100f;
		public float gameTimeScaleSet;
		/// <summary>
		/// Per-frame step used by every camera and effect control, set by TimeUpdate so controls
		/// move at roughly real-time speed despite the slowdown.
		/// </summary>
		float screenshotTime;
		public bool cinematicCam;
		/// <summary>
		/// Position the cinematic camera eases toward; OnEnable sets it to the starting position so
		/// the first frame does not jump.
		/// </summary>
		Vector3 moveTarget;
		float yRotVel;
		float xRotVel;

		Vector3 moveDirection;
		Vector3 moveDirectionLocal;
		float tempYRot;
		float tempXRot;

		[Header("Controls")]
		public float lookSensitivity = 1f;
		public float moveSensitivity = 1f;
		public float fovSensitivity = 1f;
		float rotVelDecay = 1f;
		float lookVelSensitivity = 0.25f;

		float moveSensitivityFinal;
		float fovSensitivityFinal;

		[Header("VFX Options")]
		public float fxAdjustmentSpeed;
		float fxAdjustmentSpeedFinal;

		float currentFogHeight;
		float currentFogDensity;

		float currentDOFFocalLength;
		float currentDOFFocusDist;
		float currentDOFApperture;

		GlobalFog globalFog;
		DepthOfFieldModel.Settings dofSettings;

		DisableZones[] disableZones;
		/// <summary>
		/// Seconds of screenshotTime between zone checks.
		/// </summary>
		float zoneCheckLimit = 1f;
		float zoneCheckTimer;

		#endregion
		void Start()
		{
			screenshotCam = transform.GetComponent<Camera>();
			// Zones are gathered once here, so zones created later are not checked.
			disableZones = FindObjectsOfType<DisableZones>();
		}
		void OnEnable ()
		{
			ppScreenshot = transform.GetComponent<PostProcessingBehaviour>().profile;
			ppPlayerCam = camRig.theCamera.GetComponent<PostProcessingBehaviour>().profile;
			
			globalFog = transform.GetComponent<GlobalFog>();
			screenshotCam = transform.GetComponent<Camera>();

			transform.position = camRig.theCamera.transform.position;
			transform.rotation = camRig.theCamera.transform.rotation;
			screenshotCam.fieldOfView = camRig.theCamera.GetComponent<Camera>().fieldOfView;

			SetDefaultPostEffects();

			currentShotState = ScreenshotState.ssPosition;

			currentState = gameState.Screenshot;
			thePlayer.currentPlayerState = Player.playerState.Inactive;
			guiManager.GameStateChange();

			camRig.theCamera.SetActive(false);

			moveTarget = transform.position;
		}
		void OnDisable()
		{
			Time.timeScale = 1f;
			gameTimeScalar = 1f;

			currentShotState = ScreenshotState.ssInactive;

			currentState = gameState.Playing;
			thePlayer.currentPlayerState = Player.playerState.Playing;
			guiManager.GameStateChange();

			camRig.theCamera.SetActive(true);
		}

		void SetDefaultPostEffects()
		{
			// Gives the screenshot profile the player's effect settings, then caches the
			// depth-of-field and fog values that PostFXUpdate adjusts and writes back each frame.
			ppScreenshot.antialiasing = ppPlayerCam.antialiasing;
			ppScreenshot.depthOfField.enabled = ppPlayerCam.depthOfField.enabled;
			ppScreenshot.depthOfField.settings = ppPlayerCam.depthOfField.settings;
			ppScreenshot.eyeAdaptation = ppPlayerCam.eyeAdaptation;
			ppScreenshot.fog = ppPlayerCam.fog;
			ppScreenshot.grain = ppPlayerCam.grain;
			ppScreenshot.motionBlur = ppPlayerCam.motionBlur;
			ppScreenshot.vignette = ppPlayerCam.vignette;

			currentDOFApperture = ppScreenshot.depthOfField.settings.aperture;
			currentDOFFocalLength = ppScreenshot.depthOfField.settings.focalLength;
			currentDOFFocusDist = ppScreenshot.depthOfField.settings.focusDistance;

			globalFog.height = camRig.theCamera.GetComponent<GlobalFog>().height;
			globalFog.heightDensity = camRig.theCamera.GetComponent<GlobalFog>().heightDensity;

			currentFogHeight = globalFog.height;
			currentFogDensity = globalFog.heightDensity;
		}

		void Update()
		{
			// The first frame checks at once because the timer starts at zero; since
			// screenshotTime tracks real frame time, later checks come about once a second.
			if (zoneCheckTimer <= 0f)
			{
				CheckZones();
				zoneCheckTimer = zoneCheckLimit;				
			}
			else
			{
				zoneCheckTimer -= screenshotTime;
			}

			if (currentShotState != ScreenshotState.ssInactive)
			{
				if (Input.GetKeyDown(KeyCode.L))
				{// Leaves screenshot mode.
					this.gameObject.SetActive(false);
					return;
				}

				if (Input.GetKeyDown(KeyCode.C))
				{// Toggles interface off and on. CINEMATOGRAPHER MODE
					cinematicCam = !cinematicCam;
				}
				if (cinematicCam)
				{
					guiManager.screenshotUI.gameObject.SetActive(false);
				}
				else
				{
					guiManager.screenshotUI.gameObject.SetActive(true);
				}

				// Time scale is set before any input is read so this frame's screenshotTime
				// matches the current mode.
				TimeUpdate();

				if (currentShotState == ScreenshotState.ssPosition)
				{
					if (cinematicCam)
					{
						CinematicCamInput();
					}
					else
					{
						CameraInput();
						CameraSettingsUpdate();
						PostFXUpdate();

						// Capture is only offered outside cinematic mode, and the UI is hidden
						// first so it is not in the image.
						if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return))
						{ // Takes the screenshot.
							Debug.Log("Screenshot taken");
							guiManager.screenshotUI.gameObject.SetActive(false);
							StartCoroutine(TakeScreenshot());
						}
					}
				}
			}
		}

		IEnumerator TakeScreenshot()
		{
			// A realtime wait is used because Time.timeScale may be 1/100 here, which would
			// stretch a scaled wait a hundredfold; the extra frame lets the hidden UI disappear
			// before the end-of-frame capture.
			yield return new WaitForSecondsRealtime(0.005f);
			yield return null;

			yield return new WaitForEndOfFrame();

			// The file name is built from the current date and time parts, without zero padding.
			string outputPath = "Screenshots/WTScreen-" + DateTime.Now.Date.Year + "-" + DateTime.Now.Date.Month + "-" + DateTime.Now.Date.Day + "-" + DateTime.Now.TimeOfDay.Hours + "." + DateTime.Now.TimeOfDay.Minutes + "." + DateTime.Now.TimeOfDay.Seconds + ".png";
			Debug.Log(outputPath);
			// A supersize factor of 2 captures at twice the screen width and height.
			ScreenCapture.CaptureScreenshot(outputPath, 2);

			yield return null;

			guiManager.screenshotUI.gameObject.SetActive(true);

			yield return null;
		}

		void TimeUpdate()
		{
			if (cinematicCam)
			{
				Time.timeScale = 1f;
				gameTimeScalar = gameTimeScaleSet;
				screenshotTime = Time.deltaTime;
			}
			else
			{
				// With timeScaleSlow 100, game time runs at 0.01 and a 60 fps frame has a
				// deltaTime of about 0.000167; multiplying by 100 gives a screenshotTime of about
				// 0.0167, the real frame time.
				Time.timeScale = 1f / timeScaleSlow;
				gameTimeScalar = gameTimeScaleSet;
				screenshotTime = Time.deltaTime * timeScaleSlow;
			}
		}

		void CameraInput()
		{
			// Yaw turns around world up so the horizon stays level, while pitch turns around the
			// camera's own x axis.
			tempYRot = thePlayer.rewiredInput.GetAxis("LookHorizontal") * lookSensitivity * screenshotTime;
			transform.Rotate(0f, tempYRot, 0f, Space.World);

			tempXRot = -thePlayer.rewiredInput.GetAxis("LookVertical") * lookSensitivity * screenshotTime;
			transform.Rotate(tempXRot, 0f, 0f, Space.Self);

			// fast control
			if (Input.GetKey(KeyCode.LeftShift))
			{
				// Holding LeftShift triples move and FOV speed and quadruples effect adjustment
				// speed.
				moveSensitivityFinal = moveSensitivity * 3f;
				fovSensitivityFinal = fovSensitivity * 3f;
				fxAdjustmentSpeedFinal = fxAdjustmentSpeed * 4f;
			}
			else
			{
				moveSensitivityFinal = moveSensitivity;
				fovSensitivityFinal = fovSensitivity;
				fxAdjustmentSpeedFinal = fxAdjustmentSpeed;
			}

			moveDirection = new Vector3(rewiredInput.GetAxis("MoveHorizontal")*moveSensitivityFinal, 0, rewiredInput.GetAxis("MoveVertical") * moveSensitivityFinal);

			// Planar input is turned by rot before it is applied; vertical movement comes only
			// from Q/LeftControl and E/Space.
			moveDirectionLocal = rot * moveDirection;
			transform.position += moveDirectionLocal * screenshotTime;

			if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.LeftControl))
			{//Equivalent to tryHide on controller.
				transform.position -= Vector3.up * screenshotTime * moveSensitivityFinal;
			}

			if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.Space))
			{// Equivalent to attack on controller.
				transform.position += Vector3.up * screenshotTime * moveSensitivityFinal;
			}
		}

		void CinematicCamInput()
		{
			// Input here builds up rotation speed instead of turning directly, which gives a
			// gliding camera.
			yRotVel += thePlayer.rewiredInput.GetAxis("LookHorizontal") * lookVelSensitivity * screenshotTime;
			xRotVel += -thePlayer.rewiredInput.GetAxis("LookVertical") * lookVelSensitivity * screenshotTime;

			transform.Rotate(0f, yRotVel, 0f, Space.World);
			transform.Rotate(xRotVel, 0f, 0f, Space.Self);

			// The speed fades each frame: with screenshotTime 0.0167 and rotVelDecay 1 it keeps
			// about 98.3 percent, so a flick dies out over a few seconds.
			yRotVel = Mathf.Lerp(yRotVel, 0f, screenshotTime * rotVelDecay);
			xRotVel = Mathf.Lerp(xRotVel, 0f, screenshotTime * rotVelDecay);

			// fast control
			if (Input.GetKey(KeyCode.LeftShift))
			{
				moveSensitivityFinal = moveSensitivity * 3f;
				fovSensitivityFinal = fovSensitivity * 3f;
				fxAdjustmentSpeedFinal = fxAdjustmentSpeed * 4f;
			}
			else
			{
				moveSensitivityFinal = moveSensitivity;
				fovSensitivityFinal = fovSensitivity;
				fxAdjustmentSpeedFinal = fxAdjustmentSpeed;
			}

			moveDirection = new Vector3(rewiredInput.GetAxis("MoveHorizontal") * moveSensitivityFinal, 0, rewiredInput.GetAxis("MoveVertical") * moveSensitivityFinal);

			moveDirectionLocal = rot * moveDirection;
			// Movement shifts moveTarget rather than the camera itself.
			moveTarget += moveDirectionLocal * screenshotTime;

			if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.LeftControl))
			{//Equivalent to tryHide on controller.
				moveTarget -= Vector3.up * screenshotTime * moveSensitivityFinal;
			}

			if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.Space))
			{// Equivalent to attack on controller.
				moveTarget += Vector3.up * screenshotTime * moveSensitivityFinal;
			}

			// The camera closes screenshotTime of the remaining gap each frame, about 1.7 percent
			// at 60 fps, so it trails the target smoothly.
			transform.position = Vector3.Lerp(transform.position, moveTarget, screenshotTime * 1f);
		}

		
		void CameraSettingsUpdate()
		{
			if (Input.GetKey(KeyCode.R))
			{// Decrease FOV
				screenshotCam.fieldOfView -= fovSensitivityFinal * screenshotTime;
			}
			else if (Input.GetKey(KeyCode.F))
			{// Increase FOV
				screenshotCam.fieldOfView += fovSensitivityFinal * screenshotTime;
			}

			guiManager.screenshotUI.fovValue.text = screenshotCam.fieldOfView.ToString();
		}
		

		void PostFXUpdate()
		{
			//Fog height
			if (Input.GetKey(KeyCode.T))
			{
				currentFogHeight += fxAdjustmentSpeedFinal * screenshotTime;
			}
			else if (Input.GetKey(KeyCode.G))
			{
				currentFogHeight -= fxAdjustmentSpeedFinal * screenshotTime;

				// Fog height and density stop at zero when lowered.
				if (currentFogHeight < 0)
				{
					currentFogHeight = 0;
				}
			}
			globalFog.height = currentFogHeight;
			guiManager.screenshotUI.fogHeightValue.text = currentFogHeight.ToString();
			
			//Fog Density
			if (Input.GetKey(KeyCode.Y))
			{
				currentFogDensity += fxAdjustmentSpeedFinal * screenshotTime;
			}
			else if (Input.GetKey(KeyCode.H))
			{
				currentFogDensity -= fxAdjustmentSpeedFinal * screenshotTime;

				if (currentFogDensity < 0)
				{
					currentFogDensity = 0;
				}
			}
			globalFog.heightDensity = currentFogDensity;
			guiManager.screenshotUI.fogDensityValue.text = currentFogDensity.ToString();

			//DOF
			if (Input.GetKey(KeyCode.U))
			{// Increase Focus Distance
				currentDOFFocusDist += fxAdjustmentSpeedFinal * screenshotTime;
			}
			else if (Input.GetKey(KeyCode.J))
			{  // Decrease Focus Distance
				currentDOFFocusDist -= fxAdjustmentSpeedFinal * screenshotTime;
			}

			if (Input.GetKey(KeyCode.I))
			{// Increase Lens Focal Length
				currentDOFFocalLength += fxAdjustmentSpeedFinal * screenshotTime;
			}
			else if (Input.GetKey(KeyCode.K))
			{  // Decrease Lens Focal Length
				currentDOFFocalLength -= fxAdjustmentSpeedFinal * screenshotTime;
			}

			if (Input.GetKey(KeyCode.N))
			{// Increase Aperture Size
				currentDOFApperture += fxAdjustmentSpeedFinal * screenshotTime;
			}
			else if (Input.GetKey(KeyCode.M))
			{  // Decrease Aperture Size
				currentDOFApperture -= fxAdjustmentSpeedFinal * screenshotTime;
			}

			guiManager.screenshotUI.dofFocalLength.text = currentDOFFocalLength.ToString();
			guiManager.screenshotUI.dofFocusDist.text = currentDOFFocusDist.ToString();
			guiManager.screenshotUI.dofAperture.text = currentDOFApperture.ToString();

			// settings is a struct, so it is read, edited and assigned back for the profile to see
			// the change.
			dofSettings = ppScreenshot.depthOfField.settings;
			dofSettings.focusDistance = currentDOFFocusDist;
			dofSettings.focalLength = currentDOFFocalLength;
			dofSettings.aperture = currentDOFApperture;
			ppScreenshot.depthOfField.settings = dofSettings;
		}

		void CheckZones()
		{
			// Asks every zone found in Start to run its own check.
			foreach(var zone in disableZones)
			{
				zone.ManualZoneCheck();
			}
		}
	}
}
