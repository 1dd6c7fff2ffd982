/*
 * Defines a reflected fireball that hits enemies but not the player, staggers, is removed on
 * leaving the frame, and on launch plays one of three gargoyle attack sounds picked at random.
 */
using UnityEngine;

public class FireballReflected : Projectile {
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override bool DestroyOnLeavingFrame { get { return true; } }
    protected override bool CausesStagger { get { return true; } }

    protected override float Speed { get { return 2f; } }
    protected override float Lifespan { get { return 6f; } }

    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Plasma_0; } }

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        SoundIdentifier[] attackSoundArray = { SoundIdentifier.E_Gargoyle_Attack_0, SoundIdentifier.E_Gargoyle_Attack_1, SoundIdentifier.E_Gargoyle_Attack_2 };
        // Random.Range with int arguments excludes the upper bound, so index 0, 1 or 2 is picked.
        SoundPlayer.PlaySoundDistance(attackSoundArray[Random.Range(0, attackSoundArray.Length)], transform.position);
    }
}
