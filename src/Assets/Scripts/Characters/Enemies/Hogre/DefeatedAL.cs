/*
 * Plays the boss's defeat in two steps: RunAction locks the character in an attack state, forces
 * the fall animation, stops the trail and shakes sprite and camera, and a separate call to Die
 * then switches to the dying state with the death animation, red flashes and a restarted trail.
 */
using UnityEngine;

public class HogreDefeatedAL : ActionLogic
{
    private Hogre Hogre { get; set; }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        Hogre = parent.GetComponent<Hogre>();
    }

    public override void RunAction()
    {
        base.RunAction();

        Parent.SetState(new EnemyAttackCS());

        Parent.PlayAnimForced("Fall");

        Hogre.StopTrail();

        Parent.CharacterAnimation.SpriteFX.Shaker.SideShake(0.05f, 1.0f);

        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_Pain);
        Parent.Stage.Cam.ShakeCamera(0.11f, 0.5f);
    }

    public void Die()
    {
        Hogre.FacePlayer();

        Parent.SoundPlayer.PlaySound(SoundIdentifier.I_MegaGore);

        Parent.SetState(new DyingCS());

        Parent.PlayAnimForced("Death");
        Parent.CharacterAnimation.SpriteFX.Shaker.SideShake(0.05f, 0.5f);

        Parent.CharacterAnimation.SpriteFX.StartFlashing(3, FlashColourType.RED);

        Hogre.StartTrail(1);
    }
}
