/*
 * Plays Dragon Vroll's defeat and switches the scene to the Lord Vroll ending. RunAction either
 * plays "Rise" first or goes straight to the death animation. RiseFinished bridges the two. The
 * death animation spawns particles and starts a chain of delays: after 0.6 s, a scream and camera
 * shake. After a further 1.5 s, a white fade whose callback is FadeFinished. After a further 1 s,
 * the player is frozen. FadeFinished fades back in, moves the player, activates Lord Vroll and
 * runs its final defeat action, hides the dragon and destroys the particles.
 */
using System.Collections;
using UnityEngine;

public class DragonVrollDefeatAL : ActionLogic
{
    private DragonVroll DragonVroll { get; set; }
    /// <summary>
    /// When true, RunAction plays "Rise" and waits for RiseFinished before starting the death
    /// animation.
    /// </summary>
    public bool NeedsToRiseFirst { get; set; }
    private ParticleSystem DeathPTFX { get; set; }
    private Fader Fader { get; set; }
    private PlayerControl PlayerControl { get; set; }





    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        DragonVroll = parent.GetComponent<DragonVroll>();
    }




    public override void RunAction()
    {
        base.RunAction();

        Parent.SetState(new DragonFlyCS()); 
        if (NeedsToRiseFirst)
        {
            Parent.PlayAnim("Rise");
        }
        else
        {
            StartDeathAnimation();
        }
    }




    public void RiseFinished()
    {
        StartDeathAnimation(); 
    }




    private void StartDeathAnimation()
    {
        Parent.PlayAnim("Death");

        var deathGO = GameObject.Instantiate(DragonVroll.DeathPTFX);
        // Places the effect 1.1 units up and 0.6 units in the facing direction. With FacingDir =
        // -1, it lands 0.6 units left of the dragon.
        deathGO.transform.position = Parent.Position + (Vector2.up * 1.1f) + (Vector2.right * Parent.CharacterAnimation.FacingDir * 0.6f);
        // Kept so FadeFinished can destroy the effect's GameObject once the screen is white.
        DeathPTFX = deathGO.GetComponent<ParticleSystem>();

        StartCoroutine(RoutineScreamDelay());
    }




    private IEnumerator RoutineScreamDelay()
    {
        yield return new WaitForSeconds(0.6f);
        Parent.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Scream);
        Parent.Stage.Cam.ShakeCamera(0.07f, 5f);

        StartCoroutine(RoutineFadeOutDelay());
    }




    private IEnumerator RoutineFadeOutDelay()
    {
        yield return new WaitForSeconds(1.5f);
        // The fader is stored in a field so FadeFinished can fade the same fader back from 1 to 0.
        Fader = Parent.Stage.UISystem.CreateFader(Parent.Stage.UISystem.transform);
        Fader.SetFaderColour(FaderColourType.WHITE);
        Fader.Fade(0, 1, 1.5f);
        Fader.CallFunction = FadeFinished;

        StartCoroutine(RoutineFreezePlayerDelay());
    }




    private IEnumerator RoutineFreezePlayerDelay()
    {
        yield return new WaitForSeconds(1f);
        // Stored in the PlayerControl field, then used to freeze player input during the fade.
        PlayerControl = DragonVroll.Player.GetComponent<PlayerControl>();
        PlayerControl.Freeze();
    }




    private IEnumerator RoutineFadeOut()
    {
        bool fadingOut = true;
        while(fadingOut)
        {
            yield return null;
        }
    }




    private void FadeFinished()
    {
        Fader.Fade(1, 0, 1f);

        var player = DragonVroll.Player.GetComponent<Player>();
        player.DeactivateTalisman();
        // The player is placed at the ending's starting X and y = 1, then FindGround runs.
        player.SetToPosition(new Vector2(DragonVroll.Ending.SoulVrollPlayerStartingX, 1));
        player.FindGround();
        Parent.Stage.ForcePlayerDirectionToRight();

        var soulVroll = DragonVroll.Ending.LordVrollObj;
        soulVroll.SetActive(true);
        var lordVroll = soulVroll.GetComponent<LordVroll>();
        // FinalDefeat is set before RunAction, so the flag is already in place when Lord Vroll's
        // defeat action runs.
        lordVroll.DefeatAL.FinalDefeat = true;
        lordVroll.DefeatAL.RunAction();
        lordVroll.CharacterAnimation.SpriteFX.FadeIn(0);
        lordVroll.SetToPosition(new Vector2(DragonVroll.Ending.SoulVrollStartingX, 1));
        lordVroll.FindGround();

        Parent.CharacterAnimation.SpriteFX.IsVisible = false;
        Object.Destroy(DeathPTFX.gameObject);

        DragonVroll.Ending.DragonDefeatedTrigger.SetActive(true);
    }
}
