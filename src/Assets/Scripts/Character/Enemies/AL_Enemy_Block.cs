/*
 * Puts the enemy into its block state, picks the high or low block animation from the current
 * BlockHeight and flashes the sprite white once.
 */
using UnityEngine;

public class EnemyBlockAL : ActionLogic
{
    private Enemy Enemy { get; set; }

    public EnemyBlockAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);

        Enemy = parent.GetComponent<Enemy>();
    }

    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();

            Parent.SetState(new BlockCS());

            // Only UPPER gives the high block; every other BlockHeight value falls through to the
            // low one.
            if (Parent.BlockHeight == BlockHeight.UPPER)
            {
                Parent.PlayAnim("Block High");
            }
            else
            {
                Parent.PlayAnim("Block Low");
            }

            Parent.CharacterAnimation.SpriteFX.StartFlashing(1, FlashColourType.WHITE);
        }
    }
}
