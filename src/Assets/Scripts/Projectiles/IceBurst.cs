/// <summary>
/// Area of Effect
/// </summary>
using UnityEngine;

public class IceBurst : ParticleDamage
{
    // Methods
    public void Initiate(SoundPlayer soundPlayer)
    {
        // Must be set before the collider opens, since EnableCollider plays its sound through this
        // player.
        SoundPlayer = soundPlayer;
    }

    // Override
    protected override void EnableCollider()
    {
        base.EnableCollider();

        // Opening the collider plays the Ice Burst child effect.
        transform.Find("Ice Burst").GetComponent<ParticleSystem>().Play();

        SoundPlayer.PlaySoundDistance(SoundIdentifier.B_Vroll_IceBurst, transform.position);
    }

    protected override void DisableCollider()
    {
        base.DisableCollider();

        // Closing the collider stops the Cloud child, so each child belongs to a different phase.
        transform.Find("Cloud").GetComponent<ParticleSystem>().Stop();
    }
}
