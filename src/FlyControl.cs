/*
 * Drives one flying bug: it picks the bug's speed and facing from its object name, updates it each
 * frame and lets the frog's tongue catch it. Start looks up the scene's game control, tongue,
 * audio and tutorial objects by name and then calls PreInit unless doSplitMove has already placed
 * the bug. PreInit resets per-spawn state and hands the chosen direction to Init. Update runs only
 * while isActive is set and the game is not paused. It turns the sprite toward its motion, cycles
 * the "BadFly" between good and bad states and runs a fade-out that ends in SetActive(false). It
 * also checks each frame whether the tongue has caught the bug. The flags isActive,
 * IsCapturedByTongue, doFadeOut and lightBugGood are shared across these paths and decide which
 * branch each frame takes.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class FlyControl : MonoBehaviour
{

	public virtual bool IsActive()
	{
		return isActive;
	}

	/// <summary>
	/// Turning the bug off stops its animations, parks it at a random x and y in [-100, -50] and
	/// clears its particles. Turning it on restarts the animations and renderers but leaves the
	/// position as it is.
	/// </summary>
	public virtual void SetActive(bool _active)
	{
		isActive = _active;
		if (!_active)
		{
			SetAnimations(false);
			// Only logs when a bug is switched off while still inside the x band (-20, 20) without
			// having been caught; deactivation goes ahead either way.
			if (!(transform.position.x <= -20f) && transform.position.x < 20f && isCapturedByTongue() == false)
			{
				UnityEngine.Debug.LogWarning("ROGUE OP! - SetActive(FALSE): POS(" + transform.position + ") / NAME (" + this.name + ")");
			}
			Vector3 hidePos = transform.position;
			hidePos.x = UnityEngine.Random.Range(-100f, -50f);
			hidePos.y = UnityEngine.Random.Range(-100f, -50f);
			transform.position = hidePos;
			// Clearing these flags lets a reused bug start its next life outside tutorial mode and
			// with no fade-out pending.
			tutorialMode = false;
			doFadeOut = false;
			if (this.trailEmitter != null)
			{
				trailEmitter.ClearParticles();
			}

			if (this.lightBugSmokeBurst != null && lightBugSmokeBurst.emit == true)
			{
				lightBugSmokeBurst.emit = false;
                lightBugSmokeBurst.ClearParticles();
            }

			return;
		}
		SetAnimations(true);
		// Reset here so Update's fade branch does not switch the bug straight back off after it is
		// reactivated.
		doFadeOut = false;

		EnableRendering();
		return;
	}

	public virtual void SetAnimations(bool _active)
	{
		// The single lookup is a cheap check, so the array is only fetched when at least one
		// Animation exists in this object or its children.
		if (GetComponentInChildren(typeof(Animation)) != null)
		{
			int i = 0;
			UnityEngine.Component[] components = GetComponentsInChildren(typeof(Animation));
			int count = components.Length;
			Animation ua;
			while (i < count)
			{
				ua = ((Animation)components[i]);
				ua.enabled = _active;
				i++;
			}
		}
	}

	/// <summary>
	/// Field defaults; some are replaced at runtime: Start sets the delete range to -60..115 and
	/// critDistance to 1, PreInit sets baseSpeed, and doSplitMove sets splitMoveDist and
	/// splitMoveDuration.
	/// </summary>
	public FlyControl()
	{
		this.minStartY = -20f;
		this.maxStartY = 330f;
		this.minStartX = -1f;
		this.maxStartX = 65f;
		this.minDeleteX = -10f;
		this.maxDeleteX = 75f;
		this.horizontalSpeed = 50f;
		this.verticalSpeed = 50f;
		this.flyRight = true;
		this.disableTime = 1f;
		this.detectObstacleRadius = 10f;
		this.avoidRadius = 3f;
		this.TonguePoint = Vector3.zero;
		this.avoidDistance = 10f;
		this.avoidCheckInterval = 1f;
		this.chaseTongueTime = 1f;
		this.speedAdjust = 1f;
		this.critDistance = 0.1f;
		this.splitMoveDuration = 1f;
		this.splitMoveDist = 4f;
		this.splitMoveDestination = Vector3.zero;
		this.splitMoveStart = Vector3.zero;
		this.smoothTime = 0.1f;
		this.velocity = Vector3.zero;
		this.bShieldUp = true;
		this.shieldChangeTimerMin = 2f;
		this.shieldChangeTimerMax = 4f;
		this.minRandomSpeedAdjust = 0.75f;
		this.maxRandomSpeedAdjust = 1.5f;
		this.randomSpeedAdjust = 1f;
		this.baseSpeed = 1f;
		this.bugScale = 0.5f;
		this.badBugScale = 2f;
		this.lightBugBadDuration = 5f;
		this.lightBugGoodDuration = 1f;
		this.lightBugMinGoodDuration = 0.5f;
		this.lightBugMaxGoodDuration = 2f;
		this.lightBugMinBadDuration = 3f;
		this.lightBugMaxBadDuration = 5f;
		this.lightBugAlphaMin = 0.4f;
		this.lightBugAlphaMax = 1f;
		this.lightBugFadeSpeed = 0.5f;
		this.angleTweak = 90f;
		this.angleSpeed = 1f;
		this.hitDistance = 5f;
		this.badTimeBugScaleRate = 1.02f;
		this.baseScale = 1f;
		this.debugPrevPos = Vector3.zero;
	}

	/// <summary>
	/// Coroutine that yields once per frame forever. Whenever the renderer is off while the bug is
	/// inside the visible area (y above -15, x between -20 and 20) and not caught, it turns the
	/// renderer back on and logs it.
	/// </summary>
	public virtual System.Collections.IEnumerator MonitorRenderer()
	{
		while (true)
		{
			if (!renderer.enabled)
			{
				if (!(transform.position.y <= -15f))
				{
					if (!(transform.position.x <= -20f))
					{
						if (!(transform.position.x >= 20f))
						{
							if (!IsCapturedByTongue)
							{
								Debug.Log("TURN INVISIBLE POSITION: " + transform.position);
								renderer.enabled = true;
								Debug.LogWarning("Bug Went Invisible! " + this.name);
							}
						}
					}
				}
			}
			yield return null;
		}
	}

	public virtual void DisableTrail()
	{
		// Dropping the reference makes every later null check on trailEmitter skip trail work for
		// this bug.
		disableTrail = true;
		if (trailEmitter != null)
		{
			trailEmitter.emit = false;
			trailEmitter = null;
		}
	}

	public virtual void EnableTrail()
	{
		// A "BadFly" never gets a trail; for other bugs the first ParticleEmitter found in the
		// children becomes the trail.
		if (this.name == "BadFly")
		{
			return;
		}
		disableTrail = false;
		trailEmitter = ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter)));
		if (this.trailEmitter != null)
		{
			trailEmitter.emit = true;
		}
	}

	public virtual void EnableTutorialMode()
	{
		tutorialMode = true;
		// In the tutorial the "BadFly" gets its red X marker once and is forced into the bad
		// state.
		if (this.name == "BadFly")
		{
			if (this.redX == null)
			{
				CreateRedX();
			}
			SetLightBugToBad();
		}
	}

	public virtual void CreateRedX()
	{
		// The marker is placed at the bug, pushed to z = 1 and parented so it follows the bug's
		// movement.
		redX = ((GameObject)Instantiate(redXPreFab, transform.position, Quaternion.identity));
		Vector3 redXPos = redX.transform.position;
		redXPos.z = 1f;
		redX.transform.position = redXPos;
		redX.transform.parent = this.transform;
	}

	public virtual void DoAlphaFadeIn()
	{
		// Each fade's oncomplete starts the other, so the value ping-pongs between
		// lightBugAlphaMin (0.4) and lightBugAlphaMax (1) every lightBugFadeSpeed (0.5 s), calling
		// Fade on each update until the tween is stopped.
		iTween.ValueTo(gameObject, iTween.Hash(new object[] { "from", lightBugAlphaMin, "to", lightBugAlphaMax, "time", lightBugFadeSpeed, "onupdate", "Fade", "oncomplete", "DoAlphaFadeOut" }));
	}

	public virtual void DoAlphaFadeOut()
	{
		iTween.ValueTo(gameObject, iTween.Hash(new object[] { "from", lightBugAlphaMax, "to", lightBugAlphaMin, "time", lightBugFadeSpeed, "onupdate", "Fade", "oncomplete", "DoAlphaFadeIn" }));
	}

	public virtual void DisableRendering()
	{
		// A bug built from parts has its body and two tail renderers switched; otherwise the
		// object's own renderer is used. EnableRendering mirrors this.
		if (this.body != null)
		{
			body.enabled = false;
			tailOne.enabled = false;
			tailTwo.enabled = false;
		}
		else
		{
			renderer.enabled = false;
		}
	}

	public virtual void EnableRendering()
	{
		if (this.body != null)
		{
			body.enabled = true;
			tailOne.enabled = true;
			tailTwo.enabled = true;
		}
		else
		{
			renderer.enabled = true;
		}
	}

	public virtual void FadeOut()
	{
		// Starts the fade only once. Emission stops here, and Update later waits for the remaining
		// particles or the trail to run out before deactivating.
		if (!doFadeOut)
		{
			doFadeOut = true;
			if (this.trailEmitter != null)
			{
				trailEmitter.emit = false;
			}
		}
	}

	public virtual void Fade(float _value)
	{
	}

	public virtual void setPowerUpType(int _type)
	{
		powerUpType = _type;
	}

	public virtual int getPowerUpType()
	{
		return powerUpType;
	}

	public virtual void setID(object _id)
	{
		splitFlyID = RuntimeServices.UnboxInt32(_id);
	}

	public virtual void Sleep()
	{
		// Clears the trail, then runs one second of simulation so the trail already looks formed
		// when the bug appears.
		if (this.trailEmitter != null)
		{
			trailEmitter.ClearParticles();
			trailEmitter.emit = true;
			trailEmitter.Simulate(1f);
		}
	}

	public virtual void PreInit()
	{
		// (-50, -50, 0) is the marker BugFinder reads as "no previous position", so the first
		// check after a respawn reports no jump.
		debugPrevPos = new Vector3(-50f, -50f, 0f);
		EnableRendering();
		preInitCount++;
		Quaternion rotation = transform.rotation;
		rotation.eulerAngles = Vector3.zero;
		transform.rotation = rotation;
		if (this.hitEffect != null)
		{
			hitEffect.emit = false;
		}
		bDoSplitMove = false;
		startDisableTimer = false;
		IsCapturedByTongue = false;
		hasFlippedDirection = false;
		adjustSpeed = false;
		doFadeOut = false;
		timeFree = 0f;
		// The 0.05 to 0.15 band is used only by names that match no branch below; those names are
		// also logged.
		float min = 0.05f;
		float max = 0.15f;
		int factor = 2;
		if (this.name == "SplitFly")
		{
			// Each known name gives min equal to max, so the speed is fixed: for example
			// "NormalFly" gets 6 * 2 = 12. Its baseSpeed of 7 becomes 0.7 after the 0.1 scaling at
			// the end.
			min = 8 * factor;
			max = 8 * factor;
			baseSpeed = 4f;
		}
		else if (this.name == "BabySplitFly")
		{
			min = 9 * factor;
			max = 9 * factor;
			baseSpeed = 8f;
		}
		else if (this.name == "NormalFly")
		{
			min = 6 * factor;
			max = 6 * factor;
			baseSpeed = 7f;
		}
		else if (this.name == "NormalFlyTwo")
		{
			min = 6 * factor;
			max = 6 * factor;
			baseSpeed = 7f;
		}
		else if (this.name == "NormalFlyThree")
		{
			min = 14 * factor;
			max = 14 * factor;
			baseSpeed = 9f;
		}
		else if (this.name == "FastFly")
		{
			min = 14 * factor;
			max = 14 * factor;
			baseSpeed = 9f;
		}
		else if (this.name == "FreezeFly")
		{
			min = 10 * factor;
			max = 10 * factor;
			baseSpeed = 10f;
		}
		else if (this.name == "PowerupFly")
		{
			min = 12 * factor;
			max = 12 * factor;
			baseSpeed = 9f;
			// The integer overload of Random.Range excludes its upper bound, so the type is 0, 1
			// or 2.
			powerUpType = UnityEngine.Random.Range(0, 3);
			setPowerUpType(powerUpType);
		}
		else if (this.name == "ShieldFly")
		{
			min = 4 * factor;
			max = 4 * factor;
			baseSpeed = 5f;
		}
		else if (this.name == "BadFly")
		{
			min = 10 * factor;
			max = 10 * factor;
			baseSpeed = 4f;
			if (tutorialMode == true)
			{
				if (this.redX == null)
				{
					CreateRedX();
				}
				SetLightBugToBad();
			}
			else
			{
				if (this.redX != null)
				{
					Destroy(redX);
				}
				// Outside the tutorial a "BadFly" starts good when Random.value is below 0.3
				// (about 30%) and bad otherwise.
				if (!(UnityEngine.Random.value >= 0.3f))
				{
					SetLightBugToGood();
				}
				else
				{
					SetLightBugToBad();
				}
			}
		}
		else
		{
			MonoBehaviour.print("Unknown Fly attempting PREINIT : " + this.name);
		}
		var speed = UnityEngine.Random.Range(min, max);
		var yPos = UnityEngine.Random.Range(minStartY, maxStartY);
		// Each side is equally likely. Going right passes horizontal speed 50 and minStartX; going
		// left passes -50 and maxStartX.
		var goRight = UnityEngine.Random.value < 0.5f;
		if (goRight)
		{
			Init(true, 50, 0f, speed, minStartX, yPos);
		}
		else
		{
			Init(false, -50, 0f, speed, maxStartX, yPos);
		}
		CalcSpeedRandomiser();
		// baseSpeed is reassigned per name earlier in this method, so for known names this scaling
		// is applied only once per spawn.
		this.baseSpeed *= 0.1f;
		trailInit = false;
	}

	public virtual void CalcSpeedRandomiser()
	{
		randomSpeedAdjust = 1f;
	}

	/// <summary>
	/// Arguments arrive boxed and are unboxed through the runtime helpers. The sign of localScale.x
	/// mirrors the sprite, and "ShieldFly" uses the opposite sign from every other bug. A "BadFly"
	/// is also tilted 337.5 degrees (that is, -22.5) going right and 22.5 going left.
	/// </summary>
	public virtual void Init(object goingright, object hSpeed, object vSpeed, object modSpeed, object xPos, object yPos)
	{
		horizontalSpeed = RuntimeServices.UnboxSingle(hSpeed);
		verticalSpeed = RuntimeServices.UnboxSingle(vSpeed);
		if (RuntimeServices.EqualityOperator(goingright, true))
		{
			this.flyRight = true;
			if (this.name != "ShieldFly")
			{
				var scale = transform.localScale;
				scale.x = -this.bugScale;
				transform.localScale = scale;
			}
			else
			{
				var scale = transform.localScale;
				scale.x = this.bugScale;
				transform.localScale = scale;
			}
			if (this.name == "BadFly")
			{
				var angles = transform.eulerAngles;
				angles.z = 337.5f;
				transform.eulerAngles = angles;
			}
		}
		else
		{
			this.flyRight = false;
			if (this.name != "ShieldFly")
			{
				var scale = transform.localScale;
				scale.x = this.bugScale;
				transform.localScale = scale;
			}
			else
			{
				var scale = transform.localScale;
				scale.x = -this.bugScale;
				transform.localScale = scale;
			}
			if (this.name == "BadFly")
			{
				var angles = transform.eulerAngles;
				angles.z = 22.5f;
				transform.eulerAngles = angles;
			}
		}
		// The y scale and z = 0 are set whichever way the bug faces; BugFinder reports any bug
		// whose z is not 0.
		var finalScale = transform.localScale;
		finalScale.y = this.bugScale;
		transform.localScale = finalScale;
		var position = transform.position;
		position.z = 0;
		transform.position = position;
	}

	/// <summary>
	/// Same facing rules as Init, but xScaleMod widens the scale. For example, with bugScale 0.5
	/// and xScaleMod 0.2 a normal bug gets -0.7 going right and 0.7 going left, while "ShieldFly"
	/// gets 0.3 and -0.3.
	/// </summary>
	public virtual void setDirection(object _goRight)
	{
		if (RuntimeServices.ToBool(_goRight))
		{
			flyRight = true;
			if (this.name != "ShieldFly")
			{
				var scale = transform.localScale;
				scale.x = -bugScale - xScaleMod;
				transform.localScale = scale;
			}
			else
			{
				var scale = transform.localScale;
				scale.x = bugScale - xScaleMod;
				transform.localScale = scale;
			}
			if (this.name == "BadFly")
			{
				var angles = transform.eulerAngles;
				angles.z = 337.5f;
				transform.eulerAngles = angles;
			}
		}
		else
		{
			flyRight = false;
			if (this.name != "ShieldFly")
			{
				var scale = transform.localScale;
				scale.x = bugScale + xScaleMod;
				transform.localScale = scale;
			}
			else
			{
				var scale = transform.localScale;
				scale.x = -bugScale + xScaleMod;
				transform.localScale = scale;
			}
			if (this.name == "BadFly")
			{
				var angles = transform.eulerAngles;
				angles.z = 22.5f;
				transform.eulerAngles = angles;
				var badScale = transform.localScale;
				badScale.x = bugScale + xScaleMod;
				transform.localScale = badScale;
			}
		}
		// Clamps the mirrored width to [-1.5, 1.5]; for example 0.5 + 1.2 = 1.7 going left becomes
		// 1.5.
		if (transform.localScale.x > 1.5f)
		{
			var clampScale = transform.localScale;
			clampScale.x = 1.5f;
			transform.localScale = clampScale;
		}
		if (transform.localScale.x < -1.5f)
		{
			var clampScale = transform.localScale;
			clampScale.x = -1.5f;
			transform.localScale = clampScale;
		}
	}

	/// <summary>
	/// Places the bug at the split point and stores the move. Because bDoSplitMove is set, Start
	/// skips PreInit, so a bug spawned this way keeps this position.
	/// </summary>
	public virtual void doSplitMove(Vector3 _start, Vector3 _dest)
	{
		transform.position = _start;
		bDoSplitMove = true;
		splitMoveTimer = 0f;
		splitMoveDist = 4f;
		splitMoveDuration = 0.5f;
		splitMoveDestination = _dest;
		splitMoveStart = _start;
		isStartSplitMoveSet = false;
	}

	public virtual void InitTrail()
	{
		// Only sets a request; the next active, unpaused Update builds the trail.
		doTrailInit = true;
	}

	/// <summary>
	/// Diagnostic checks that only log. They report a z other than 0, a jump of more than 4 units
	/// since the last call while uncaught, a hidden renderer while neither caught nor fading, and a
	/// disabled exSprite while uncaught.
	/// </summary>
	public virtual void BugFinder()
	{
		if (transform.position.z != 0)
		{
			Debug.LogError("WRONG!!");
		}
		float debugVal;
		if (debugPrevPos != new Vector3(-50f, -50f, 0f) && IsCapturedByTongue == false)
		{
			debugVal = Vector3.Distance(transform.position, debugPrevPos);
			if (debugVal > 4f)
			{
				Debug.LogWarning("NAME" + this.name);
				Debug.LogWarning("POS" + transform.position);
				Debug.LogError("WRONG!!" + debugVal);
			}
		}
		debugPrevPos = transform.position;
		if (renderer.enabled == false && IsCapturedByTongue == false && doFadeOut == false)
		{
			Debug.LogWarning("NAME" + this.name);
			Debug.LogWarning("POS" + transform.position);
			Debug.LogError("WRONG!!");
		}
		if (((exSprite)GetComponent(typeof(exSprite))).enabled == false && IsCapturedByTongue == false)
		{
			Debug.LogWarning("NAME" + this.name);
			Debug.LogWarning("POS" + transform.position);
			Debug.LogError("WRONG!!");
		}
	}

	public virtual void Update()
	{
		if (!isActive)
		{
			// An inactive "BadFly" stops its looping bad-state sound.
			if (this.name == "BadFly" && audio.isPlaying == true)
			{
				audio.Stop();
			}
			return;
		}
		if (Time.timeScale == 0 || gameControl.getState() == "paused")
		{
			return;
		}
		// Runs once per InitTrail request. Any previous trail object is destroyed first, so at
		// most one trail stays attached.
		if (!trailInit && doTrailInit == true)
		{
			trailInit = true;
			doTrailInit = false;
			if (this.trailEmitter != null)
			{
				trailEmitter.emit = true;
			}
			if (this.trailPreFab != null)
			{
				if (this.trail != null)
				{
					Destroy(trail);
				}
				trail = ((GameObject)Instantiate(trailPreFab, transform.position, Quaternion.identity));
				trail.transform.parent = this.transform;
				trail.transform.localPosition = trailPos;
			}
		}
		// In the tutorial every bug turns only while the tutorial is not paused; outside it the
		// "BadFly" never turns to follow its motion.
		if (tutorialMode == true)
		{
			if (!bl.tutPaused)
			{
				UpdateSpriteAngle();
			}
		}
		else if (this.name != "BadFly")
		{
			UpdateSpriteAngle();
		}
		// Runs before the capture check, so emission switched on at capture lasts until the next
		// active, unpaused frame.
		UpdateHitEffect();
		if (this.name == "BadFly" && !IsCapturedByTongue)
		{
			if (tutorialMode == false)
			{
				ProcessLightBug();
			}
			else if (!bl.tutPaused)
			{
				ProcessLightBug();
			}
		}
		// A fading bug returns early and cannot be caught. With an emitter it deactivates once no
		// particles remain. With a trail it lowers the trail time by deltaTime each frame until it
		// drops below -1; for example, a time of 0.5 at 60 fps takes about 90 frames. With neither
		// it deactivates at once.
		if (doFadeOut == true)
		{
			if (this.trailEmitter != null)
			{
				if (trailEmitter.emit == true)
				{
					trailEmitter.emit = false;
				}
				if (trailEmitter.particleCount <= 0)
				{
					doFadeOut = false;
					SetActive(false);
				}
			}
			else if (this.trail != null)
			{
				((TrailRenderer)trail.GetComponent(typeof(TrailRenderer))).time = ((TrailRenderer)trail.GetComponent(typeof(TrailRenderer))).time - Time.deltaTime;
				if (((TrailRenderer)trail.GetComponent(typeof(TrailRenderer))).time < -1f)
				{
					doFadeOut = false;
					Destroy(trail);
					SetActive(false);
				}
			}
			else
			{
				doFadeOut = false;
				SetActive(false);
			}
			return;
		}
		if (IsCapturedByTongue == false)
		{
			// timeFree grows only while the bug is uncaught.
			timeFree += Time.deltaTime;
		}
		if (IsCapturedByTongue == false && tongueControl.AmIHitByTongue(this.gameObject, this.hitDistance))
		{
			if (tutorialMode == true)
			{
				bl.TutorialStateCompleted(TutorialState.CatchOneFly);
			}
			// Set before the effects run, so later frames skip this whole block.
			IsCapturedByTongue = true;
			if (this.hitEffect != null)
			{
				hitEffect.emit = true;
			}
			gameControl.CreateBugExplosion(transform.position, this.name);
			if (this.name != "BadFly")
			{
				audioMan.PlayFlySound();
			}
			if (this.name == "BadFly")
			{
				audio.Stop();
				if (lightBugGood == true)
				{
					am.PlayFX(AudioFX.EatTimeBug, 1f);
					if (tutorialMode == true)
					{
						bl.TutorialStateCompleted(TutorialState.CatchTimeBug);
					}
					// A good bug sends a timeAward clone toward a fixed clock position. Travel
					// time is distance / 40, so 20 units takes 0.5 s, and ignoretimescale keeps it
					// moving whatever the game speed.
					var timeClockPos = new Vector3(15.27f, 28.26944f, -7.37969f);
					var distance = Vector3.Distance(transform.position, timeClockPos);
					var awardSpeed = 40f;
					var timeAwardClone = ((GameObject)Instantiate(timeAward, transform.position, Quaternion.identity));
					iTween.MoveTo(timeAwardClone, iTween.Hash(new object[] { "position", timeClockPos, "time", distance / awardSpeed, "easetype", iTween.EaseType.easeInCirc, "ignoretimescale", true, "oncomplete", "Finish" }));
					am.PlayFX(AudioFX.BonusTimeFlying, 1f);
				}
				else
				{
					// Eating a bad bug calls Freeze and then CancelFreezeEffect on the game
					// control.
					am.PlayFX(AudioFX.EatBadTimeBug, 1f);
					gameControl.Freeze();
					gameControl.CancelFreezeEffect();
				}
			}
			return;
		}
	}

	public virtual void UpdateHitEffect()
	{
		if (this.hitEffect != null && hitEffect.emit == true)
		{
			hitEffect.emit = false;
		}
	}

	/// <summary>
	/// The angle comes from the motion since the last call. A jump of more than 4 units counts as
	/// no motion, which gives Atan2(0, 0) = 0, a flat sprite. Moving by (1, 1) to the right gives
	/// 45 degrees. A left-facing bug adds 180, so moving by (-1, 0) gives 180 + 180 = 360, also
	/// flat.
	/// </summary>
	public virtual void UpdateSpriteAngle()
	{
		currentPosition = transform.position;
		if (Vector3.Distance(currentPosition, prevPosition) > 4f)
		{
			prevPosition = currentPosition;
		}
		var tempAngle = Mathf.Atan2(currentPosition.y - prevPosition.y, currentPosition.x - prevPosition.x);
		tempAngle = tempAngle * Mathf.Rad2Deg;
		if (!flyRight)
		{
			tempAngle += 180f;
		}
		transform.eulerAngles = new Vector3(0f, 0f, tempAngle);
		prevPosition = currentPosition;
	}

	public virtual void DoCoinDrop()
	{
		// A roll below 0.8 drops nothing (80%), 0.8 up to 0.95 drops one coin (15%) and 0.95 or
		// more drops two (5%).
		var rand = UnityEngine.Random.Range(0f, 1f);
		if (!(rand >= 0.8f))
		{
			return;
		}
		if (rand >= 0.8f && rand < 0.95f)
		{
			gameControl.DropCoin(transform.position);
		}
		else if (rand >= 0.95f)
		{
			gameControl.DropCoin(transform.position);
			gameControl.DropCoin(transform.position);
		}
	}

	public virtual void ResetLightBugTimers()
	{
		if (tutorialMode == true)
		{
			// The tutorial uses fixed 2 s phases; otherwise bad lasts 3 to 5 s and good lasts 0.5
			// to 2 s.
			lightBugBadDuration = 2f;
			lightBugGoodDuration = 2f;
		}
		else
		{
			lightBugBadDuration = UnityEngine.Random.Range(lightBugMinBadDuration, lightBugMaxBadDuration);
			lightBugGoodDuration = UnityEngine.Random.Range(lightBugMinGoodDuration, lightBugMaxGoodDuration);
		}
	}

	public virtual void ProcessLightBug()
	{
		// Above normal speed, deltaTime is divided by timeScale so the cycle runs at unscaled
		// pace; for example, 0.033 at timeScale 2 becomes about 0.0167. At or below normal speed,
		// scaled time is used, so slow motion stretches the cycle.
		float timeScaleTemp = 1f;
		if (Time.timeScale > 1f)
		{
			timeScaleTemp = Time.deltaTime * (1 / Time.timeScale);
		}
		else
		{
			timeScaleTemp = Time.deltaTime;
		}
		if (!lightBugGood)
		{
			if (tutorialMode == true)
			{
				if (this.redX == null)
				{
					CreateRedX();
				}
				redX.active = true;
			}
			lightBugTimer += timeScaleTemp;
			// When the bad phase ends the bug turns good. The good check below is not an else, so
			// the fresh timer gets its first step in the same frame.
			if (!(lightBugTimer <= lightBugBadDuration))
			{
				SetLightBugToGood();
			}
		}
		if (lightBugGood == true)
		{
			lightBugTimer += timeScaleTemp;
			// Past half the good phase the warning sound plays once; doTimeBugBadTransition blocks
			// repeats until SetLightBugToBad clears it.
			if (!(lightBugTimer <= lightBugGoodDuration * 0.5f) && !doTimeBugBadTransition)
			{
				doTimeBugBadTransition = true;
				if (this.am != null && isActive == true)
				{
					am.PlayFX(AudioFX.TimeBugChangeToBad, 1f);
				}
			}
			if (!(lightBugTimer <= lightBugGoodDuration))
			{
				SetLightBugToBad();
			}
		}
	}

	/// <summary>
	/// The good state widens the catch distance passed to AmIHitByTongue to 4 (bad uses 3),
	/// silences the bug and shows the clock.
	/// </summary>
	public virtual void SetLightBugToGood()
	{
		audio.Stop();
		hitDistance = 4f;
		timeBugVisual.StartCoroutine_Auto(timeBugVisual.ShowClock());
		lightBugGood = true;
		lightBugTimer = 0f;
	}

	public virtual void SetLightBugToBad()
	{
		// The looping warning sound starts only if the bug is active; the bomb visual and new
		// phase lengths are set either way.
		if (isActive)
		{
			audio.loop = true;
			audio.Play();
		}
		hitDistance = 3f;
		timeBugVisual.ShowBomb();
		ResetLightBugTimers();
		lightBugGood = false;
		lightBugTimer = 0f;
		doTimeBugBadTransition = false;
	}

	public virtual bool isCapturedByTongue()
	{
		return IsCapturedByTongue;
	}

	public virtual void setSize(object _width, object _height)
	{
	}

	public virtual void setAlignment(object _align)
	{
		// "good" tags the object "Fly"; any other value tags it "Bug" and marks it bad.
		if (RuntimeServices.EqualityOperator(_align, "good"))
		{
			gameObject.tag = "Fly";
			isBad = false;
		}
		else
		{
			gameObject.tag = "Bug";
			isBad = true;
		}
	}

	public virtual void changeSpeed(object _speed, object _duration)
	{
		// Stores a speed change and restarts its timer.
		adjustSpeed = true;
		speedAdjustDuration = RuntimeServices.UnboxSingle(_duration);
		speedAdjust = RuntimeServices.UnboxSingle(_speed);
		speedAdjustTimer = 0f;
	}

	/// <summary>
	/// When the component or object is disabled, tutorial mode and any lingering particles are
	/// cleared so a reused bug starts clean.
	/// </summary>
	public virtual void OnDisable()
	{
		tutorialMode = false;
		if (this.trailEmitter != null)
		{
			trailEmitter.ClearParticles();
		}
		if (this.lightBugSmokeBurst != null && lightBugSmokeBurst.emit == true)
		{
			lightBugSmokeBurst.emit = false;
            lightBugSmokeBurst.ClearParticles();
		}
	}

	public virtual void OnEnable()
	{
		activeCount++;
	}

	/// <summary>
	/// Order matters: the trail is set up first, then scene objects are found by name, and PreInit
	/// runs last because the "BadFly" path uses bl, timeBugVisual and audio. Animations stay off
	/// until SetActive(true).
	/// </summary>
	public virtual void Start()
	{
		if (disableTrail)
		{
			DisableTrail();
		}
		else
		{
			EnableTrail();
		}
		am = ((AudioManager)GameObject.Find("__AudioManager").GetComponent(typeof(AudioManager)));
		minDeleteX = -60f;
		maxDeleteX = 115f;
		if (this.hitEffect != null)
		{
			hitEffect.emit = false;
		}
		if (GameObject.Find("FrogOne") != null)
		{
			frogControl = ((FrogControl)GameObject.Find("FrogOne").GetComponent("FrogControl"));
		}
		if (GameObject.Find("Tongue") != null)
		{
			tongueControl = ((TongueControl)GameObject.Find("Tongue").GetComponent("TongueControl"));
		}
		if (GameObject.Find("GameControl") != null)
		{
			gameControl = ((GameControl)GameObject.Find("GameControl").GetComponent("GameControl"));
		}
		audioMan = ((AudioManager)GameObject.Find("__AudioManager").GetComponent(typeof(AudioManager)));
		bl = ((BattleList)GameObject.Find("_BattleList").GetComponent(typeof(BattleList)));
		GameObject g = GameObject.Find("AIDirector");
		if (g != null)
		{
			ai = ((AIDirector)g.GetComponent("AIDirector"));
		}
		if (bDoSplitMove == false)
		{
			PreInit();
		}
		critDistance = 1f;
		CalcSpeedRandomiser();
		ResetLightBugTimers();
		if (this.lightBugSmokeBurst != null)
		{
			lightBugSmokeBurst.emit = false;
		}
		SetAnimations(false);
	}

	/// <summary>
	/// Gate for all per-frame work in Update.
	/// </summary>
	public bool isActive;
	public float minStartY;
	public float maxStartY;
	public float minStartX;
	public float maxStartX;
	public float minDeleteX;
	public float maxDeleteX;
	public float horizontalSpeed;
	public float verticalSpeed;
	public bool flyRight;
	public bool startDisableTimer;
	public float disableTime;
	public float disableTimer;
	public GameObject thePlayerWhoGotMe;
	public GameObject tongueTarget;
	public TongueControl tongueControl;
	/// <summary>
	/// Set when the tongue catches the bug and cleared by PreInit. It stops the light-bug cycle,
	/// the free-time count and repeated captures.
	/// </summary>
	public bool IsCapturedByTongue;
	public float detectObstacleRadius;
	public RaycastHit hit;
	public float avoidRadius;
	public Vector3 TonguePoint;
	public float avoidDistance;
	public float avoidCheckInterval;
	public float avoidCheckTimer;
	public bool isBad;
	public bool isChasingTongue;
	public float chaseTongueTime;
	public float chaseTongueTimer;
	public float distanceToTongue;
	public bool hasFlippedDirection;
	public bool adjustSpeed;
	public float speedAdjust;
	public float speedAdjustDuration;
	public float speedAdjustTimer;
	public GameObject criticalHitEffect;
	public float critDistance;
	public GameControl gameControl;
	public AIDirector ai;
	public int activeCount;
	public int preInitCount;
	public bool bDoSplitMove;
	public float splitMoveTimer;
	public float splitMoveDuration;
	public float splitMoveDist;
	public Vector3 splitMoveDestination;
	public Vector3 splitMoveStart;
	public bool isStartSplitMoveSet;
	public float smoothTime;
	private Vector3 velocity;
	public bool bShieldUp;
	public float shieldChangeTimerMin;
	public float shieldChangeTimerMax;
	public float shieldChangeTimer;
	public float shieldChangeDuration;
	public int splitFlyID;
	public GameObject shieldHitEffect;
	public FrogControl frogControl;
	public int powerUpType;
	public GameObject deathAnim;
	public float minRandomSpeedAdjust;
	public float maxRandomSpeedAdjust;
	public float randomSpeedAdjust;
	public float baseSpeed;
	public float bugScale;
	public float badBugScale;
	/// <summary>
	/// True while the "BadFly" is in its catchable, time-awarding state; ProcessLightBug flips it
	/// by lightBugTimer.
	/// </summary>
	public bool lightBugGood;
	public float lightBugTimer;
	public float lightBugBadDuration;
	public float lightBugGoodDuration;
	public float lightBugMinGoodDuration;
	public float lightBugMaxGoodDuration;
	public float lightBugMinBadDuration;
	public float lightBugMaxBadDuration;
	public float lightBugAlphaMin;
	public float lightBugAlphaMax;
	public float lightBugFadeSpeed;
	public ParticleEmitter trailEmitter;
	public ParticleEmitter hitEffect;
	public float yOffSet;
	public float angleTweak;
	public Vector3 currentPosition;
	public Vector3 prevPosition;
	public float smoothAngle;
	public float angleSpeed;
	public bool alphaFlicker;
	public float timeFree;
	/// <summary>
	/// Catch radius handed to the tongue's hit test; the light-bug states set it to 4 or 3.
	/// </summary>
	public float hitDistance;
	public GameObject timeAward;
	public GameObject lightning;
	public AudioSource electricSound;
	public GameObject electricCircle;
	public bool doTimeBugBadTransition;
	/// <summary>
	/// While set, Update only runs the fade-out and never the capture check.
	/// </summary>
	public bool doFadeOut;
	public AudioManager audioMan;
	public bool tutorialMode;
	public BattleList bl;
	public GameObject redXPreFab;
	public GameObject redX;
	public GameObject trailPreFab;
	public GameObject trail;
	public Vector3 trailPos;
	public bool trailInit;
	public bool doTrailInit;
	public AudioManager am;
	/// <summary>
	/// Extra width that setDirection adds to bugScale before clamping to 1.5.
	/// </summary>
	public float xScaleMod;
	public float badTimeBugScaleRate;
	public ParticleEmitter lightBugSmokeBurst;
	public float baseScale;
	public bool disableTrail;
	public Vector3 debugPrevPos;
	public float bugTimer;
	public Renderer body;
	public Renderer tailOne;
	public Renderer tailTwo;
	public TimeBugVisual timeBugVisual;
}
