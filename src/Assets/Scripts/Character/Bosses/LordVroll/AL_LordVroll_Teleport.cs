/*
 * When the boss is alive, the action sets a normal state, starts a delay coroutine and sends the
 * boss away. After 0.4 seconds it brings the boss back beside the player, then after 0.45 seconds
 * more it reports the teleport finished. Cancelling stops both delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VrollTeleportAL : ActionLogic
{
    /// <summary>
    /// These strings are used to start and stop the coroutines by name, so they must match the
    /// method names exactly.
    /// </summary>
    const string ROUTINE_TELEPORT_REAPPEAR_DELAY = "RoutineTeleportReappearDelay";
    const string ROUTINE_TELEPORT_FINISH_DELAY = "RoutineTeleportFinishDelay";

    private LordVroll LordVroll { get; set; }

    public VrollTeleportAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        LordVroll = parent.GetComponent<LordVroll>();
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
            Parent.SetState(new NormalCS());
            StartCoroutine(ROUTINE_TELEPORT_REAPPEAR_DELAY);
            LordVroll.TeleportAway();
        }
    }

    public override void CancelAction()
    {
        if (IsActive)
        {
            base.CancelAction();
            StopCoroutine(ROUTINE_TELEPORT_REAPPEAR_DELAY);
            StopCoroutine(ROUTINE_TELEPORT_FINISH_DELAY);
        }
    }

    IEnumerator RoutineTeleportReappearDelay()
    {
        yield return new WaitForSeconds(0.4f);

        float teleportX = LordVroll.Player.Position.x;
        float teleportDistanceFromPlayer = 1.65f;

        // The boss lands 1.65 units to the side of the player and keeps its own height. For
        // example, a player at x 8 gives x 6.35, and a player at x 2 gives x 3.65.
        if (LordVroll.Player.Position.x > 5.7325f)
        {
            teleportX -= teleportDistanceFromPlayer;
        }
        else
        {
            teleportX += teleportDistanceFromPlayer;
        }

        Vector2 teleportToPosition = new Vector2(teleportX, Parent.Position.y);


        LordVroll.TeleportReappear(teleportToPosition);
        StartCoroutine(ROUTINE_TELEPORT_FINISH_DELAY);
    }

    IEnumerator RoutineTeleportFinishDelay()
    {
        yield return new WaitForSeconds(0.45f);
        LordVroll.TeleportFinished();
    }
}
