/*
 * Plays trap sounds positioned at the trap, using the Stage's SoundPlayer that Awake fetches from
 * the "GameController"-tagged object. Each public AE_ method plays one fixed sound. AE_SpikesRise
 * instead picks one of three spike sounds at random and also plays the optional particle effect.
 * Awake has to run before any AE_ method, or SoundPlayer is still unset.
 */
using UnityEngine;

public class TrapAnimation : MonoBehaviour {
    // INSPECTOR VARIABLES
    [SerializeField]
    private ParticleSystem PTFX;

    // INTERNALS
    private SoundPlayer SoundPlayer{ get; set; }




    private void Awake()
    {
        SoundPlayer = GameObject.FindWithTag("GameController").GetComponent<Stage>().SoundPlayer;
    }

    public void AE_SewerCrusher()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.TRAP_SewerCrush, transform.position);
    }
    
    public void AE_LeechTrap()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.TRAP_Leech, transform.position);
    }

    public void AE_VerticalCrushTrap()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.TRAP_VerticalCrush, transform.position);
    }

    public void AE_HorizontalCrushTrap()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.TRAP_HorizonalCrush, transform.position);
    }

    public void AE_SpikesRise()
    {
        SoundIdentifier[] spikeImpactArray = new SoundIdentifier[]
        {
            SoundIdentifier.TRAP_Spike_0,
            SoundIdentifier.TRAP_Spike_1,
            SoundIdentifier.TRAP_Spike_2
        };

        // The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
        SoundPlayer.PlaySoundDistance(spikeImpactArray[Random.Range(0, spikeImpactArray.Length)], transform.position);

        // PTFX is optional, so spike traps without a particle effect just play the sound.
        if(PTFX != null)
        {
            PTFX.Play();
        }
    }

    public void AE_FireTorch()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.TRAP_FireJet, transform.position);
    }
}
