// Stand-in for the Invector third-person character base and its trigger components, not the asset
// itself: the settings, state and calls that vThirdPersonController uses, and each frame only the state
// that the controller reads. No movement physics, camera or animation matching.
using System;
using System.Collections;
using UnityEngine;

namespace Invector.CharacterController;

public class vThirdPersonAnimator : MonoBehaviour
{
    public float jumpStamina = 30, rollStamina = 25, jumpTimer = 0.3f, strafeRotationSpeed = 10, headDetect = 0.95f;
    public float maxStamina = 200, staminaRecovery = 20, currentStamina = 200;
    public int autoCrouchLayer = 1;

    public Vector2 input;
    public Vector3 targetDirection;
    public Quaternion targetRotation;
    public Transform matchTarget;
    public vTriggerAction triggerAction;
    public vTriggerLadderAction ladderAction;
    public float speed, currentStaminaRecoveryDelay, jumpCounter;
    public bool isGrounded, isCrouching, isSprinting, isStrafing, isJumping, isRolling, isUsingLadder;
    public bool quickStop, exitingLadder, autoCrouch, inCrouchArea, useGravity = true;
    public bool actions => isRolling || quickStop || isUsingLadder;

    public Animator animator => GetComponent<Animator>();
    protected CapsuleCollider _capsuleCollider => GetComponent<CapsuleCollider>();
    protected float colliderHeight => _capsuleCollider.height;
    protected float colliderRadius => _capsuleCollider.radius;
    protected RaycastHit groundHit;
    float exitTime;

    protected virtual void Update()
    {
        isGrounded = Physics.SphereCast(new Ray(transform.position + Vector3.up * colliderRadius, -Vector3.up), colliderRadius * 0.9f, out groundHit, colliderRadius, ~0);
        // There is no camera: input.y is world forward.
        speed = input.magnitude;
        targetDirection = new Vector3(input.x, 0, input.y).normalized;
        if (isJumping && (jumpCounter -= Time.deltaTime) <= 0) isJumping = false;
        if (currentStaminaRecoveryDelay > 0) currentStaminaRecoveryDelay -= Time.deltaTime;
        else currentStamina = Math.Min(maxStamina, currentStamina + staminaRecovery * Time.deltaTime);

        var playing = animator.normalizedTime < 1;
        isRolling = playing && animator.stateName == "Roll";
        if (!isUsingLadder && playing && ladderAction && animator.stateName == ladderAction.enterAnimation)
        {
            isUsingLadder = true;
            useGravity = false;
            _capsuleCollider.isTrigger = true;
        }
        // The exit that ExitLadder starts ends when its one-second state has played.
        if (exitingLadder && (exitTime += Time.deltaTime) >= 1)
        {
            exitTime = 0;
            exitingLadder = isUsingLadder = false;
            EnableGravityAndCollision(0);
            animator.SetInteger("ActionState", 0);
        }
    }

    public void ReduceStamina(float value, bool accumulative)
    {
        currentStamina = Math.Max(0, currentStamina - (accumulative ? value * Time.deltaTime : value));
    }

    public void EnableGravityAndCollision(float normalizedTime)
    {
        if (animator.normalizedTime < normalizedTime) return;
        useGravity = true;
        _capsuleCollider.isTrigger = false;
    }

    // The end-of-frame stop check: with no input the character stops, and stopping from a sprint
    // is a quick stop.
    protected void StopMove()
    {
        if (input.sqrMagnitude >= 0.1f) return;
        speed = 0;
        if (!isSprinting) return;
        isSprinting = false;
        quickStop = true;
        StartCoroutine(ResetQuickStop());
    }

    protected IEnumerator ResetQuickStop()
    {
        yield return new WaitForSeconds(0.5f);
        quickStop = false;
    }
}

public class vTriggerAction : MonoBehaviour
{
    public Transform target;
    public bool useTriggerRotation, activeFromForward, autoAction;
    public string playAnimation, message;
}

public class vTriggerLadderAction : MonoBehaviour
{
    public Transform enterTarget;
    public string enterAnimation;
    public bool autoAction;
}
