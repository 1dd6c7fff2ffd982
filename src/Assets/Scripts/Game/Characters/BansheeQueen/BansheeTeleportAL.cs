/*
 * Makes the banshee vanish and reappear at the node BansheeFlyAL picks. It fades the sprite, plays
 * a warp sound, spawns a vanish effect 0.94 units above and turns off the colliders. After 1.2
 * seconds it moves the banshee along x only, faces the player and asks for a new action.
 */
using System.Collections;
using UnityEngine;

public class BansheeTeleportAL : ActionLogic
{
    private const string ROUTINE_TELEPORT = "RoutineTeleport";

    private BansheeQueen BansheeQueen { get; set; }

    /// <summary>
    /// Must be assigned before RunAction, because RoutineTeleport reads its node choice.
    /// </summary>
    public BansheeFlyAL FlyAL { get; set; }




    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        BansheeQueen = parent.GetComponent<BansheeQueen>();
    }




    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();

            Parent.CharacterAnimation.SpriteFX.FadeOut(0.4f);
            Parent.SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_7);
            var vanish = GameObject.Instantiate(BansheeQueen.VanishObj);
            vanish.transform.position = Parent.Position + (Vector2.up * 0.94f);

            BansheeQueen.DeactivateColliders();

            StartCoroutine(ROUTINE_TELEPORT);
        }
    }




    private IEnumerator RoutineTeleport()
    {
        yield return new WaitForSeconds(1.2f);
        BansheeQueen.Position = new Vector2(FlyAL.FindFurthestNode(), BansheeQueen.Position.y);
        BansheeQueen.FacePlayer();
        BansheeQueen.ChooseNewAction();
    }




    public override void CancelAction()
    {
        if (IsActive)
        {
            base.CancelAction();

            StopCoroutine(ROUTINE_TELEPORT);
            // Cancelling undoes the vanish by turning the colliders back on and fading the sprite
            // in over 0.25 seconds.
            BansheeQueen.ActivateColliders();
            Parent.CharacterAnimation.SpriteFX.FadeIn(0.25f);
        }
    }
}
