/*
 * A straight projectile with speed 2 and an 8 s lifespan. On launch it plays one of three attack
 * sounds, picked at random, at its own position.
 */
using UnityEngine;

public class Fireball : Projectile
{
    #region Override

    protected override float Speed { get { return 2.0f; } }
    protected override float Lifespan { get { return 8.0f; } }
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Plasma_0; } }

    #endregion

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        SoundIdentifier[] ids = new SoundIdentifier[] { SoundIdentifier.E_Gargoyle_Attack_0, SoundIdentifier.E_Gargoyle_Attack_1, SoundIdentifier.E_Gargoyle_Attack_2 };

        // The int overload of Random.Range excludes the upper bound, so the index is 0, 1 or 2.
        // The sound plays through the inherited SoundPlayer, not the argument.
        SoundPlayer.PlaySoundDistance(ids[UnityEngine.Random.Range(0, ids.Length)], transform.position);
    }

    #endregion
}
