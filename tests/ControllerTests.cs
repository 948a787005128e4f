using Invector.CharacterController;
using UnityEngine;
using Xunit;

public class ControllerTests : HangarTest
{
    [Fact]
    public void FirstControllerStaysAcrossScenesAndALaterOneDestroysItself()
    {
        Assert.Equal("Player Instance", player.gameObject.name);
        Assert.False(Cursor.visible);
        Engine.LoadScene();
        var copy = new GameObject("Player").AddComponent<vThirdPersonController>();
        Run(0.02f);
        Assert.True(player && !copy);
        Assert.Same(player, vThirdPersonController.instance);
    }

    [Fact]
    public void SprintTogglesWithInputAndStopsWhenInputEnds()
    {
        player.Sprint(true);
        player.input = new Vector2(0, 1);
        player.Sprint(true);
        player.Sprint(false);
        Assert.True(player.isSprinting);
        player.input = Vector2.zero;
        player.Sprint(false);
        Assert.False(player.isSprinting);
    }

    [Fact]
    public void CrouchTogglesButStaysUnderALowCeiling()
    {
        player.Crouch();
        player.Crouch();
        Assert.False(player.isCrouching);
        player.transform.position = GameObject.Find("Low Ceiling").transform.position;
        player.Crouch();
        player.Crouch();
        Assert.True(player.isCrouching);
    }

    [Fact]
    public void StrafeTogglesAndEndsTheQuickStop()
    {
        player.quickStop = true;
        player.Strafe();
        Run(0.6f);
        Assert.True(player.isStrafing && !player.quickStop);
    }

    [Fact]
    public void JumpSpendsStaminaEndsWorksAgainAfterRecoveryAndNeedsStaminaAndAFloor()
    {
        player.Jump();
        player.Jump();
        Assert.Equal("Jump", player.animator.stateName);
        Assert.Equal(170, player.currentStamina);
        player.input = new Vector2(0, 1);
        Run(1.5f);
        Assert.True(!player.isJumping && player.currentStamina > 170);
        player.Jump();
        Assert.Equal("JumpMove", player.animator.stateName);
        Run(1);
        player.currentStamina = player.jumpStamina;
        player.Jump();
        Assert.False(player.isJumping);
        player.currentStamina = 200;
        player.transform.position = new Vector3(100, 0, 0);
        Run(0.02f);
        player.Jump();
        Assert.False(player.isJumping);
    }

    [Fact]
    public void RollNeedsMovementAndIsAnAction()
    {
        player.Roll();
        player.input = new Vector2(0, 1);
        Run(0.02f);
        player.Roll();
        Assert.Equal(175, player.currentStamina);
        Run(0.02f);
        Assert.True(player.isRolling && player.actions);
    }

    [Fact]
    public void TurnsWithAnotherTransformOnlyPastTheDeadZone()
    {
        var camera = new GameObject("Camera").transform;
        camera.rotation = Quaternion.Euler(0, 90, 0);
        for (int i = 0; i < 50; i++) player.RotateWithAnotherTransform(camera);
        Assert.Equal(90, player.targetRotation.eulerAngles.y, 3);
        Assert.InRange(player.transform.eulerAngles.y, 87.5f, 88);
    }

    [Fact]
    public void ActionTriggerIsTakenWhenFacedAndClearedOnExit()
    {
        Hangar.Enter("Paint");
        Assert.Equal("Paint", player.triggerAction.message);
        Hangar.Exit("Paint");
        Assert.Null(player.triggerAction);
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Hangar.Enter("Oil");
        Assert.Null(player.triggerAction);
        player.transform.rotation = Quaternion.identity;
        player.animator.CrossFadeInFixedTime("Walk", 0.5f);
        Hangar.Enter("Oil");
        Assert.Equal("Walk", player.animator.stateName);
        Run(0.6f);
        var paint = GameObject.Find("Paint");
        paint.transform.rotation = Quaternion.Euler(0, 30, 0);
        paint.GetComponent<vTriggerAction>().useTriggerRotation = true;
        GameObject.tags.Remove("Oil");
        level.MyplayerState = LevelManager.PlayerState.Oil;
        Hangar.Enter("Paint");
        Assert.Equal(30, player.transform.eulerAngles.y, 3);
        Assert.Contains("Warning: Tag: Oil is not defined.", log.ToString());
        Hangar.Enter("Ladder");
        Assert.Null(player.triggerAction);
    }

    [Fact]
    public void LadderIsEnteredWithInputAndLeftBothWays()
    {
        player.input = new Vector2(0, 1);
        Run(0.02f);
        Hangar.Enter("Ladder");
        Run(1);
        Assert.True(player.isUsingLadder && !player.useGravity);
        player.ExitLadder(2);
        Run(0.9f);
        Assert.True(player.exitingLadder && player.isUsingLadder);
        Run(0.2f);
        Assert.False(player.exitingLadder || player.isUsingLadder);
        Assert.Equal(0, player.animator.GetInteger("ActionState"));
        Hangar.Enter("Ladder");
        Run(1.1f);
        player.ExitLadder(1, true);
        Assert.True(!player.isUsingLadder && player.useGravity);
    }

    [Fact]
    public void AutoCrouchHoldsUntilThereIsHeadroom()
    {
        Hangar.Enter("Crouch Area");
        player.CheckTriggerExit(GameObject.Find("Crouch Area").GetComponent<Collider>());
        Run(0.1f);
        Assert.True(player.isCrouching);
        Hangar.Exit("Crouch Area");
        Run(0.02f);
        Assert.False(player.isCrouching);
    }
}
