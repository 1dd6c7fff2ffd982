/*
 * Running action that keeps the character in the normal state and flips its direction when a wall
 * is ahead. A coroutine polls every frame while the action is active, skipping paused frames, and
 * casts a short ray at foot height in the facing direction.
 */
using UnityEngine;
using System.Collections;

public class WolfGhostAL : ActionLogic
{
    private const string ROUTINE_RUN = "RoutineRun";

	public WolfGhostAL() 
    {
	}

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();

            Parent.SetState(new NormalCS());
            StartCoroutine(ROUTINE_RUN);
        }
    }

    private IEnumerator RoutineRun()
    {
        while (IsActive)
        {
            if (!Stage.IsPaused)
            {
                UpdateRun();
            }

            yield return null;
        }
    }

    private void UpdateRun()
    {
        bool wallDetected = UpdateWallDetection(Parent.CharacterAnimation.FacingDir);
        if (wallDetected)
        {
            Parent.ForceDir(-Parent.CharacterAnimation.FacingDir);
        }
    }

    private bool UpdateWallDetection(int dir)
    {
        float castExtension = 0.095f;
        // The ray reaches the collision width plus 0.095, from a point 0.03 above the lower
        // collision edge.
        float lineRange = Parent.CollisionWidth + castExtension;
        bool wallDetected = false;
        Vector2 lineOrigin = Parent.Position + (Vector2.up * (Parent.CollisionLower + 0.03f));
        RaycastHit2D hit = Physics2D.Raycast(lineOrigin, Vector2.right * dir, lineRange, Parent.LayerMaskGround);

        // Hits on objects with IsPlatform are ignored. Only surfaces whose normal has an x
        // component above 0.7 in size count as walls, which is steeper than about 44 degrees, so
        // gentle slopes do not turn the character.
        if (hit.collider && !hit.collider.GetComponent<IsPlatform>())
        {
            if (hit.normal.x < -0.7f || hit.normal.x > 0.7f)
            {
                wallDetected = true;
            }
        }

        return wallDetected;
    }

    public override void CancelAction()
    {
        if (IsActive)
        {
            StopCoroutine(ROUTINE_RUN);
            // Horizontal input is set to zero when the action is cancelled.
            Parent.ReceiveXInput(0f);
            base.CancelAction();
        }
    }
}
