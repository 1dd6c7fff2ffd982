/*
 * Running the action puts the boss in an attack state with the "Summon" animation. Morph, called
 * separately, fades the boss sprite over 0.8 seconds while the dragon appears.
 */
using UnityEngine;

public class VrollTransformAL : ActionLogic
{
    private LordVroll LordVroll { get; set; }

    public VrollTransformAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        LordVroll = parent.GetComponent<LordVroll>();
    }

    public override void RunAction()
    {
        base.RunAction();
        Parent.SetState(new EnemyAttackCS());
        Parent.PlayAnim("Summon");
    }

    public void Morph(GameObject dragonVrollObj)
    {
        Parent.CharacterAnimation.SpriteFX.FadeOut(0.8f);
        // The dragon object is activated before its Appear call.
        dragonVrollObj.SetActive(true);
        DragonVroll dragonVroll = dragonVrollObj.GetComponent<DragonVroll>();
        dragonVroll.Appear();
    }
}
