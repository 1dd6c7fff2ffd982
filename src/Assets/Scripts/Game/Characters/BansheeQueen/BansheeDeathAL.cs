using UnityEngine;

/// <summary>
/// Death action. It switches the parent to the dying state, plays the death sound and spawns the
/// death effect at the gore spawn point.
/// </summary>
public class BansheeDeathAL : ActionLogic
{
    private BansheeQueen BansheeQueen { get; set; }




    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        // The parent must carry a BansheeQueen component, because RunAction reads DeathPTFX from
        // it.
        BansheeQueen = parent.GetComponent<BansheeQueen>();
    }




    public override void RunAction()
    {
        base.RunAction();
        Parent.SetState(new DyingCS());

        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Banshee_Death);

		var deathPTFXObj = GameObject.Instantiate(BansheeQueen.DeathPTFX); //Death PTFX object instantiate
		deathPTFXObj.transform.position = Parent.GoreSpawnPoint.transform.position; //Sets position to Gore spawn point on the Parent game character
    }
}
