/*
 * Keeps a guard at a set horizontal range from the player: each frame it sorts the distance into
 * too close, ideal or too far, then walks away, stands still or walks toward the player to match,
 * and fires Attack on a cooldown while not too far. A new range state only takes over after the
 * current one has lasted longer than MinimumTimeInState, so the guard does not flicker between
 * directions near a threshold. SetPhase shortens the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardMovementAL : ActionLogic
{
    private const string ROUTINE_GUARD_MOVEMENT = "RoutineGuardMovement";
    private const float DistanceTooClose = 0.8f;
    private const float DistanceIdeal = 1.65f;
    private const float MinimumTimeInState = 1.45f;

    private VrollGuard VrollGuard { get; set; }

    private float DistanceToPlayerX { get; set; }
    private DistanceState StateCurrent { get; set; }
    private DistanceState NextState { get; set; }
    /// <summary>
    /// Time spent in the current state; zeroed by ChangeToState and by CancelAction.
    /// </summary>
    private float StateTimeCounter;
    /// <summary>
    /// Not reset on cancel, so attack progress carries over between activations.
    /// </summary>
    private float AttackCounter;

    private bool PlayerOnLeftSide { get; set; }
    private float AttackCooldown { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        VrollGuard = Parent.GetComponent<VrollGuard>();

        SetPhase(0);
    }

    public override void RunAction()
    {
        if(Parent.IsDead == false)
        {
            base.RunAction();

            Parent.SetState(new GuardMoveCS());

            StartCoroutine(ROUTINE_GUARD_MOVEMENT);

            FindPlayerSide();
            FindState();
            // The first state is applied at once, without the minimum-time check the routine uses.
            ChangeToState(NextState);
        }
    }

    public void SetPhase(int phase)
    {
        switch (phase)
        {
            case 0:
                AttackCooldown = 5.1f;
                break;
            case 1:
                AttackCooldown = 4.0f;
                break;
            case 2:
                AttackCooldown = 2.9f;
                break;
        }
    }

    public override void CancelAction()
    {
        if(IsActive == true)
        {
            StateTimeCounter = 0.0f;

            Parent.ReceiveXInput(0.0f);

            StopCoroutine(ROUTINE_GUARD_MOVEMENT);

            base.CancelAction();
        }
    }

    private IEnumerator RoutineGuardMovement()
    {
        while(IsActive == true)
        {
            StateTimeCounter += Time.deltaTime;

            // Side is found before the state so ChangeToState steers with the current side.
            FindPlayerSide();
            FindState();
            UpdateAttack();

            if(NextState != StateCurrent)
            {
                if(StateTimeCounter > MinimumTimeInState)
                {
                    ChangeToState(NextState);
                }
            }

            yield return null;
        }
    }

    private void FindState()
    {
        // Example: a 1.2 unit gap is at least 0.8 but under 1.65, so IDEAL; exactly 1.65 counts as
        // TOO_FAR.
        DistanceToPlayerX = Mathf.Abs(Parent.Position.x - VrollGuard.Player.Position.x);

        if(DistanceToPlayerX < DistanceTooClose)
        {
            NextState = DistanceState.TOO_CLOSE;
        }
        else if(DistanceToPlayerX < DistanceIdeal)
        {
            NextState = DistanceState.IDEAL;
        }
        else
        {
            NextState = DistanceState.TOO_FAR;
        }
    }

    private void FindPlayerSide()
    {
        // A player at exactly the same x counts as being on the right.
        if(VrollGuard.Player.Position.x < Parent.Position.x)
        {
            PlayerOnLeftSide = true;
        }
        else
        {
            PlayerOnLeftSide = false;
        }
    }

    private void UpdateAttack()
    {
        // Checks the applied state, not NextState, so the counter only advances while TOO_CLOSE or
        // IDEAL is in effect.
        if(StateCurrent != DistanceState.TOO_FAR)
        {
            AttackCounter += Time.deltaTime;
            if(AttackCounter >= AttackCooldown)
            {
                VrollGuard.Attack();
                AttackCounter = 0.0f;
            }
        }
    }

    private void ChangeToState(DistanceState newState)
    {
        StateCurrent = newState;

        switch (StateCurrent)
        {
            // IDEAL stops movement but leaves BackingOff as the previous state set it.
            case DistanceState.IDEAL:
                VrollGuard.ReceiveXInput(0.0f);
                break;
            case DistanceState.TOO_CLOSE:
                // Input is opposite to the player's side here, +1 when the player is on the left.
                if (PlayerOnLeftSide == true)
                {
                    VrollGuard.ReceiveXInput(1.0f);
                }
                else
                {
                    VrollGuard.ReceiveXInput(-1.0f);
                }
                VrollGuard.BackingOff = true;
                break;
            case DistanceState.TOO_FAR:
                VrollGuard.BackingOff = false;
                if (PlayerOnLeftSide == true)
                {
                    VrollGuard.ReceiveXInput(-1.0f);
                }
                else
                {
                    VrollGuard.ReceiveXInput(1.0f);
                }
                break;
        }

        StateTimeCounter = 0.0f;

        VrollGuard.FacePlayer();
    }

    private enum DistanceState
    {
        TOO_CLOSE,
        IDEAL,
        TOO_FAR
    }
}
