/*
 * Teleports a ghost child next to the player. RunAction plays one of three laughs and starts a 0.3
 * s fade-out with colliders switched off. X input is then zeroed and, after another 0.3 s, the
 * ghost fades back in over 0.25 s on ground beside the player and runs at it. By default it
 * reappears on the player's far side from where it was, with about a 30% chance of the near side
 * instead.
 */
using UnityEngine;
using System.Collections;

public class GhostGirlTeleportAL : ActionLogic
{
    private const string ROUTINE_TELEPORT_OUT = "RoutineTeleportOut";
    private const string ROUTINE_APPEAR_DELAY = "RoutineAppearDelay";

    #region Properties ---------------------------

    private GhostChild GhostChild { get; set; }
    
    #endregion

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        
        this.GhostChild = parent.GetComponent<GhostChild>();
    }
    
    public override void RunAction()
    {
        if(!this.Parent.IsDead)
        {
            base.RunAction();
            
            SoundIdentifier[] laughs = {SoundIdentifier.E_Ghost_GirlLaugh_0, SoundIdentifier.E_Ghost_GirlLaugh_1, SoundIdentifier.E_Ghost_GirlLaugh_2};
            // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
            // 2.
            int rand = Random.Range(0, laughs.Length);
            this.Parent.SoundPlayer.PlaySoundDistance(laughs[rand], this.Parent.Position);
            
            this.Parent.SetState(new EnemyAttackCS());
            this.StartCoroutine(ROUTINE_TELEPORT_OUT);
        }
    }
    
    public override void CancelAction()
    {
        if(this.IsActive)
        {
            this.StopCoroutine(ROUTINE_APPEAR_DELAY);
            this.StopCoroutine(ROUTINE_TELEPORT_OUT);
            
            base.CancelAction();
        }
    }
    
    private IEnumerator RoutineTeleportOut()
    {
        // Starting left of the player (or level with it) gives +1, a landing spot to the player's
        // right; starting to the right gives -1.
        int targetSideOfPlayer = 1;
        if(this.Parent.Position.x > this.GhostChild.Player.Position.x)
        {
            targetSideOfPlayer = -1;
        }
        
        float chanceToGoTheOppositeWay = Random.value;
        if(chanceToGoTheOppositeWay > 0.7f)
        {
            targetSideOfPlayer = -targetSideOfPlayer;
        }
        
        float teleportDuration = 0.3f;
        
        this.GhostChild.DeactivateColliders();
        this.Parent.CharacterAnimation.SpriteFX.FadeOut(teleportDuration);
        this.GhostChild.GlowControl.FadeOut(teleportDuration);
        
        yield return new WaitForSeconds(teleportDuration);
        
        this.GhostChild.ReceiveXInput(0);
        
        // The chosen side is passed as the coroutine's single argument, so it is fixed before the
        // delay.
        this.StartCoroutine(ROUTINE_APPEAR_DELAY, targetSideOfPlayer);
    }
    
    private IEnumerator RoutineAppearDelay(int targetSideOfPlayer)
    {
        yield return new WaitForSeconds(0.3f);
        
        this.TeleportIn(targetSideOfPlayer);
    }
    
    private void TeleportIn(int targetSideOfPlayer)
    {
        Vector2 teleportDestination = this.FindTeleportDestination(targetSideOfPlayer);
        
        float teleportDuration = 0.25f;
        this.Parent.CharacterAnimation.SpriteFX.FadeIn(teleportDuration);
        this.GhostChild.GlowControl.FadeIn(teleportDuration);
        
        this.GhostChild.SetToPosition(teleportDestination);
        
        this.GhostChild.RunAtPlayer();
    }
    
    /// <summary>
    /// Vector2.zero marks "no ground found". The target side is tried first, then the other side,
    /// and if both fail the ghost stays where it is.
    /// </summary>
    private Vector2 FindTeleportDestination(int targetSideOfPlayer)
    {
        Vector2 finalDestination = Vector2.zero;
        
        float destinationXOffset = 1.15f;
        
        finalDestination = this.FindSurface(targetSideOfPlayer, destinationXOffset);
        
        if(finalDestination == Vector2.zero)
        {
            finalDestination = this.FindSurface(-targetSideOfPlayer, destinationXOffset);
        }
        
        if(finalDestination == Vector2.zero)
        {
            finalDestination = this.Parent.Position;
        }
        
        return finalDestination;
    }
    
    /// <summary>
    /// Aims 1.15 beside the player and 0.2 up. A sideways ray from the player first finds any wall
    /// on that side.
    /// </summary>
    private Vector2 FindSurface(int dir, float xOffset)
    {
        Vector2 finalDestination = Vector2.zero;
        
        Vector2 origin = this.GhostChild.Player.Position + (Vector2.up * 0.2f) + (Vector2.right * xOffset * dir);
        
        // Check side of player for walls to the side that would lock you
        Vector2 raySrc = this.GhostChild.Player.Position + (Vector2.up * 0.2f);
        RaycastHit2D wallHit = Physics2D.Raycast(raySrc, Vector2.right * dir, xOffset + this.Parent.CollisionWidth + 0.05f, this.GhostChild.LayerMaskGround);
        if(wallHit.collider)
        {
            // The origin is pulled back from the wall by the ghost's width + 0.05. With a wall 0.6
            // away and width 0.2, it lands 0.35 from the player instead of 1.15.
            Vector2 newOrigin = wallHit.point;
            newOrigin -= (Vector2.right * dir * (this.Parent.CollisionWidth + 0.05f));
            origin = newOrigin;
        }
        
        // Ground must lie within 0.5 below the origin; the hit point becomes the landing spot.
        RaycastHit2D hit = Physics2D.Raycast(origin, -Vector2.up, 0.5f, this.GhostChild.LayerMaskGround);
        
        if(hit.collider)
        {
            finalDestination = hit.point;
        }
        
        return finalDestination;
    }
}
