/*
 * Receives animation events for a projectile's visuals, playing the thorn spawn sound and
 * destroying the parent object.
 */
using UnityEngine;

public class ProjectileAnimation : MonoBehaviour {
    protected SoundPlayer SoundPlayer { get; set; }

    void Awake()
    {
        // Needs an object tagged GameController with a Stage component present at Awake.
        SoundPlayer = GameObject.FindWithTag("GameController").GetComponent<Stage>().SoundPlayer;
    }

    // Plant Techniques
    public void AE_SpawnThorns()
    {
        SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_RootPlugSpawn);
    }
    public void AE_DestroyThorns()
    {
        // Destroys the parent, so this component must sit on a child object.
        Destroy(transform.parent.gameObject);
    }
}
