/*
 * A projectile pulled by gravity, with speed 2.5 and gravity 0.75. On launch it plays one of three
 * randomly picked attack sounds at its position, and it uses a burn sound on impact.
 */
using UnityEngine;

public class FireballNapalm : Projectile
{
    #region Override

    protected override float Speed { get { return 2.5f; } }
    protected override bool UsesGravity { get { return true; } }
    protected override float Grav { get { return 0.75f; } }
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.E_HellHound_Burn; } }

    #endregion

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        SoundIdentifier[] ids = new SoundIdentifier[] { SoundIdentifier.E_Gargoyle_Attack_0, SoundIdentifier.E_Gargoyle_Attack_1, SoundIdentifier.E_Gargoyle_Attack_2 };

        // The exclusive int upper bound lets each of the three sounds be picked.
        SoundPlayer.PlaySoundDistance(ids[UnityEngine.Random.Range(0, ids.Length)], transform.position);
    }

    #endregion
}
