/*
 * Drives a third-person player character. Input methods toggle sprint, crouch and strafe, and
 * start jump and roll animations when stamina, grounding and the current action allow it. Trigger
 * callbacks pick the vTriggerAction or ladder the character is inside and facing, and may fire it
 * automatically. TriggerAction runs a pick-up-and-deliver job flow through
 * LevelManager.LM_instance.MyplayerState: it hides the "UI" canvas and re-enables it later from a
 * coroutine. A coroutine started in Awake calls AutoCrouch and then StopMove at the end of each
 * frame, and Start keeps the first controller alive across scene loads while destroying later
 * ones.
 */
#region Namespace
using UnityEngine;
using System.Collections;
#endregion

namespace Invector.CharacterController
{
    public class vThirdPersonController : vThirdPersonAnimator
    {
        /// <summary>
        /// Set by the first controller to run Start; any later controller destroys its own
        /// GameObject instead of replacing this.
        /// </summary>
        public static vThirdPersonController instance;
        #region Protected Methods

        /// <summary>
        /// The end-of-frame loop starts here, before Start has decided whether this object is the
        /// kept instance.
        /// </summary>
        protected virtual void Awake()
        {
            StartCoroutine(UpdateRaycast());
        }

        protected virtual void Start()
        {

            // The first controller claims the instance, survives scene loads and gets " Instance"
            // appended to its name. Duplicates are destroyed and return before the cursor is
            // hidden.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                gameObject.name = gameObject.name + " Instance";
            }
            else
            {
                Destroy(gameObject);
                return;
            }
            Cursor.visible = false;
        }

        /// <summary>
        /// A true call toggles sprint, so pressing again while sprinting turns it off. It needs
        /// stamina above zero, input sqrMagnitude above 0.1, grounding and no crouch. A stick at
        /// 0.3 gives 0.09 and will not sprint. A false call clears sprint only when stamina is
        /// gone, input is below 0.1 or an action is running.
        /// </summary>
        public virtual void Sprint(bool value)
        {
            if (value)
            {
                if (currentStamina > 0 && input.sqrMagnitude > 0.1f && isGrounded && !isCrouching)
                    isSprinting = !isSprinting;
            }
            else if (currentStamina <= 0 || input.sqrMagnitude < 0.1f || actions)
                isSprinting = false;
        }
        /// <summary>
        /// Only works when grounded with no action. It stands up only if crouching and the head is
        /// clear; a blocked head leaves the character crouched.
        /// </summary>
        public virtual void Crouch()
        {
            if (isGrounded && !actions)
            {
                if (isCrouching && CanExitCrouch())
                    isCrouching = false;
                else
                    isCrouching = true;
            }
        }

        public virtual void Strafe()
        {
            // The quick-stop reset coroutine is started before the strafe flag flips.
            StartCoroutine(ResetQuickStop());
            isStrafing = !isStrafing;
        }
        public virtual void Jump()
        {
            if (animator.IsInTransition(0)) return;

            // Stamina must strictly exceed jumpStamina, so equal stamina cannot jump.
            bool staminaCondition = currentStamina > jumpStamina;
            bool condition = !isCrouching && isGrounded && !actions && staminaCondition && !isJumping;
            if (!condition) return;

            // jumpCounter is loaded from jumpTimer as the jump starts. The animation state is
            // "Jump" when standing (speed below 0.1) and "JumpMove" otherwise.
            jumpCounter = jumpTimer;
            isJumping = true;
            if (speed < 0.1f)
            {
                animator.CrossFadeInFixedTime("Jump", 0.1f);
            }
            else
            {
                animator.CrossFadeInFixedTime("JumpMove", 0.1f);
            }
            // Jumps cost jumpStamina and delay recovery by 1 second; rolls use a 2-second delay.
            ReduceStamina(jumpStamina, false);
            currentStaminaRecoveryDelay = 1f;
        }

        public virtual void Roll()
        {
            if (animator.IsInTransition(0))
                return;

            // get roll input
            bool staminaCondition = currentStamina > rollStamina;
            // Rolling is allowed with no action running, or during an action only while quickStop
            // is set.
            var rollInput = (!actions || (actions && quickStop));
            // Needs either movement input or speed above 0.25, plus grounding, enough stamina and
            // no jump in progress.
            bool condition = (input != Vector2.zero || speed > 0.25f) && (rollInput) && isGrounded && staminaCondition && !isJumping;
            if (!condition || isRolling) return;
            animator.CrossFadeInFixedTime("Roll", 0.1f);
            ReduceStamina(rollStamina, false);
            currentStaminaRecoveryDelay = 2f;
        }

        /// <summary>
        /// Within a 2.5-degree dead zone newY keeps the current yaw, so the lerp has nothing to
        /// turn toward. Beyond it, the character eases toward the reference yaw by
        /// strafeRotationSpeed * fixedDeltaTime per call, e.g. 10 * 0.02 closes 20% of the gap.
        /// </summary>
        public virtual void RotateWithAnotherTransform(Transform referenceTransform)
        {
            float angle = referenceTransform.eulerAngles.y - transform.eulerAngles.y;
            targetRotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, referenceTransform.eulerAngles.y, transform.eulerAngles.z));

            // Lock forward of the character while rotate with other transform
            float newY = transform.eulerAngles.y;
            if (angle < -2.5) newY = referenceTransform.eulerAngles.y;
            else if (angle > 2.5) newY = referenceTransform.eulerAngles.y;

            Vector3 intendedRotation = new Vector3(transform.eulerAngles.x, newY, transform.eulerAngles.z);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(intendedRotation), strafeRotationSpeed * Time.fixedDeltaTime);
        }
        #endregion

        #region Trigger Methods

        public virtual void CheckTriggers(Collider other)
        {
            // The checks run in order, so a UnityException in one skips the ones after it and is
            // logged only as a warning.
            try
            {
                CheckForTriggerAction(other);
                CheckForLadderAction(other);
                CheckForAutoCrouch(other);
            }
            catch (UnityException e) { Debug.LogWarning(e.Message); };
        }

        public virtual void CheckTriggerExit(Collider other)
        {
            TriggerActionExit(other);
            AutoCrouchExit(other);
        }
        /// <summary>
        /// matchTarget is set from the trigger's target. The trigger's rotation is copied only when
        /// useTriggerRotation is set. The job branches below run only when playAnimation is
        /// non-empty, and the UI canvas is hidden first.
        /// </summary>
        public virtual void TriggerAction(vTriggerAction triggerAction)
        {
            matchTarget = triggerAction.target;
            if (triggerAction.useTriggerRotation)
            {
                transform.rotation = triggerAction.transform.rotation;
            }
            if (!string.IsNullOrEmpty(triggerAction.playAnimation))
            {
                GameObject.Find("UI").GetComponent<Canvas>().enabled = false;
                // Before a new item is picked up, the held item is hidden through its tag. That
                // tag is the current state's name, so item tags must match PlayerState names.
                if (triggerAction.message == "Paint")
                {
                    if (LevelManager.LM_instance.MyplayerState != LevelManager.PlayerState.defaultstate)
                        GameObject.FindGameObjectWithTag(LevelManager.LM_instance.MyplayerState.ToString()).GetComponent<MeshRenderer>().enabled = false;

                    StartCoroutine(vPickupItem("Paint"));
                    LevelManager.LM_instance.MyplayerState = LevelManager.PlayerState.Paint;
                    animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
                }
                // A trigger marked Oil Plane only counts as a finished job when oil is being held;
                // otherwise nothing happens and the interface comes straight back.
                if (triggerAction.message == "Oil Plane")
                {
                    if (LevelManager.LM_instance.MyplayerState == LevelManager.PlayerState.Oil)
                    {
                        animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
                        // Delivery disables the OilBench object, adds one to JobDone and restores
                        // the canvas after six seconds.
                        GameObject.Find("OilBench").SetActive(false);
                        LevelManager.LM_instance.JobDone++;
                        StartCoroutine(ActiveCanvas());
                    }
                    else GameObject.Find("UI").GetComponent<Canvas>().enabled = true;
                }
                else if (triggerAction.message == "Oil")
                {
                    // Same pick-up pattern as Paint: hide the held item, show the oil after two
                    // seconds and switch the state to Oil.
                    if (LevelManager.LM_instance.MyplayerState != LevelManager.PlayerState.defaultstate)
                        GameObject.FindGameObjectWithTag(LevelManager.LM_instance.MyplayerState.ToString()).GetComponent<MeshRenderer>().enabled = false;

                    StartCoroutine(vPickupItem("Oil"));
                    LevelManager.LM_instance.MyplayerState = LevelManager.PlayerState.Oil;
                    animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
                }
				// The first visit while not holding a texture picks it up. A visit while already
				// holding it counts as delivery.
				if(triggerAction.message== "Texture" && LevelManager.LM_instance.MyplayerState!= LevelManager.PlayerState.Texture)
				{
					if (LevelManager.LM_instance.MyplayerState != LevelManager.PlayerState.defaultstate)
						GameObject.FindGameObjectWithTag(LevelManager.LM_instance.MyplayerState.ToString()).GetComponent<MeshRenderer>().enabled = false;

					StartCoroutine(vPickupItem("Texture"));
					LevelManager.LM_instance.MyplayerState = LevelManager.PlayerState.Texture;
					animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
				}
				else if(triggerAction.message == "Texture" && LevelManager.LM_instance.MyplayerState == LevelManager.PlayerState.Texture)
				{
					// Delivery hides TextureDestination, sets JobDone to exactly 2 rather than
					// incrementing it, and swaps the airplane's texture.
					GameObject.Find("TextureDestination").SetActive(false);
					LevelManager.LM_instance.JobDone = 2;
					AirplanceController.instance.ChangeTexture();
					animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
					StartCoroutine(ActiveCanvas());
				}

				else if (triggerAction.message == "Tyre" && LevelManager.LM_instance.MyplayerState != LevelManager.PlayerState.Tyre)
				{
					if (LevelManager.LM_instance.MyplayerState != LevelManager.PlayerState.defaultstate)
						GameObject.FindGameObjectWithTag(LevelManager.LM_instance.MyplayerState.ToString()).GetComponent<MeshRenderer>().enabled = false;

					StartCoroutine(vPickupItem("Tyre"));
					LevelManager.LM_instance.MyplayerState = LevelManager.PlayerState.Tyre;
					animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
				}
				else if (triggerAction.message == "Tyre" && LevelManager.LM_instance.MyplayerState == LevelManager.PlayerState.Tyre)
				{
					// Delivery hides TyreDestination, sets JobDone to 2 and restores the canvas
					// after six seconds.
					GameObject.Find("TyreDestination").SetActive(false);
					LevelManager.LM_instance.JobDone = 2;
					animator.CrossFadeInFixedTime(triggerAction.playAnimation, 0.1f);
					StartCoroutine(ActiveCanvas());
				}
			}
		}
		/// <summary>
		/// After two seconds, the mesh of the object tagged with the given tag is shown and the UI
		/// canvas is re-enabled.
		/// </summary>
		IEnumerator vPickupItem(string tag)
		{
            yield return new WaitForSeconds(2f);
			GameObject.FindGameObjectWithTag(tag).GetComponent<MeshRenderer>().enabled = true;
			GameObject.Find("UI").GetComponent<Canvas>().enabled = true;
		}

        /// <summary>
        /// Re-enables the UI canvas six seconds after a delivery animation starts.
        /// </summary>
        public IEnumerator ActiveCanvas()
        {
            yield return new WaitForSeconds(6.0f);
			GameObject.Find("UI").GetComponent<Canvas>().enabled = true;
		}
        /// <summary>
        /// Loops forever, once per frame after rendering, until the coroutine is stopped or the
        /// object is destroyed.
        /// </summary>
        protected IEnumerator UpdateRaycast()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                AutoCrouch();                
                StopMove();
            }
        }

        protected virtual void TriggerActionExit(Collider other)
        {
            // Leaving any Action-tagged collider clears both the trigger and the ladder reference.
            if (other.CompareTag("Action"))
            {
                triggerAction = null;
                ladderAction = null;
            }
        }

        protected virtual void CheckForTriggerAction(Collider other)
        {
            vTriggerAction trgAction;
            if (other.gameObject.CompareTag("Action"))
            {
                trgAction = other.GetComponent<vTriggerAction>();
                if (trgAction == null)
                {
                    triggerAction = null;
                    return;
                };
                // This is the distance between two unit forward vectors. A value of 0.8 is a chord
                // for an angle of about 47 degrees, so the character must face roughly the
                // trigger's direction.
                var trgDirection = Vector3.Distance(transform.forward, trgAction.transform.forward);

                // Triggers with activeFromForward unset skip the facing test entirely.
                if (!trgAction.activeFromForward || trgDirection <= 0.8f)
                {
                    triggerAction = trgAction;
                    AutoTriggerAction(triggerAction);
                }
                else
                    triggerAction = null;

            }
        }

        protected virtual void AutoTriggerAction(vTriggerAction triggerAction)
        {
            // Auto actions fire only outside animator transitions, with no action running, and
            // when the trigger has autoAction set.
            if (animator.IsInTransition(0) || actions) return;

            if (triggerAction.autoAction && !actions)
            {
                TriggerAction(triggerAction);
            }
        }

        public virtual void CheckForLadderAction(Collider other)
        {
            if (other.gameObject.CompareTag("Action") && other.GetComponent<vTriggerLadderAction>())
            {
                vTriggerLadderAction ladder = other.GetComponent<vTriggerLadderAction>();
                var dot = Vector3.Distance(transform.forward, ladder.transform.forward);
                // While already on a ladder, the reference is kept regardless of facing. Otherwise
                // a facing within the 0.8 limit selects the ladder and tries to auto-enter;
                // anything else clears it.
                if (isUsingLadder && ladder != null)
                {
                    ladderAction = ladder;

                }
                else if (dot <= 0.8f && !isUsingLadder)
                {
                    ladderAction = ladder;
                    AutoEnterLadder(ladderAction);
                }
                else
                    ladderAction = null;

            }
        }

        public virtual void AutoEnterLadder(vTriggerLadderAction ladderAction)
        {
            if (isUsingLadder || animator.IsInTransition(0)) return;
            // Compares the movement direction, not the body's forward, with the ladder, and also
            // requires non-zero input. Standing still inside the trigger does not climb.
            var dir = Vector3.Distance(targetDirection, ladderAction.transform.forward);
            if (ladderAction.autoAction && dir <= 0.8f)
            {
                if (input != Vector2.zero && !actions)
                {
                    TriggerEnterLadder(ladderAction);
                }
            }
        }

        public virtual void TriggerEnterLadder(vTriggerLadderAction ladderAction)
        {
            // The character snaps to the ladder's rotation, and the enter animation is matched to
            // enterTarget.
            matchTarget = ladderAction.enterTarget;
            transform.rotation = ladderAction.transform.rotation;
            animator.CrossFadeInFixedTime(ladderAction.enterAnimation, 0.1f);
        }

        public virtual void ExitLadder(int value, bool immediateExit = false)
        {
            // An immediate exit resets the ladder flag, restores gravity and collision, and
            // returns ActionState to 0. Otherwise exitingLadder is set and the animator gets the
            // exit state given in value.
            if (immediateExit)
            {
                isUsingLadder = false;
                EnableGravityAndCollision(0);
                animator.SetInteger("ActionState", 0);
            }
            else
            {
                exitingLadder = true;
                animator.SetInteger("ActionState", value);
            }
        }

        protected virtual void AutoCrouch()
        {
            // Called every frame from UpdateRaycast. While autoCrouch is set, crouching is forced.
            // Both flags clear only once the character is outside the area and the head is clear.
            if (autoCrouch)
                isCrouching = true;

            if (autoCrouch && !inCrouchArea && CanExitCrouch())
            {
                autoCrouch = false;
                isCrouching = false;
            }
        }

        protected virtual bool CanExitCrouch()
        {
            // The sphere cast starts at height/2 - radius above the pivot. For height 2 and radius
            // 0.5 that is 0.5 up. It uses 90% of the capsule radius and reaches headDetect minus a
            // tenth of the radius. Any hit on autoCrouchLayer means the character cannot stand.
            // The cast also overwrites groundHit.
            var headOffSet = _capsuleCollider.radius * 0.9f;
            var rayPos = transform.position + Vector3.up * ((colliderHeight * 0.5f) - colliderRadius);
            Ray ray = new Ray(rayPos, Vector3.up);
            if (Physics.SphereCast(ray, headOffSet, out groundHit, headDetect - (colliderRadius * .1f), autoCrouchLayer))
            {
                return false;
            }
            return true;
        }

        protected virtual void AutoCrouchExit(Collider other)
        {
            // Exiting clears only inCrouchArea, so autoCrouch stays set until AutoCrouch finds
            // headroom.
            if (other.CompareTag("AutoCrouch"))
                inCrouchArea = false;
        }

        protected virtual void CheckForAutoCrouch(Collider other)
        {
            // Entering an AutoCrouch-tagged collider marks both flags. The next end-of-frame pass
            // then forces the crouch.
            if (other.gameObject.CompareTag("AutoCrouch"))
            {
                autoCrouch = true;
                inCrouchArea = true;
            }
        }
        #endregion
    }
}
