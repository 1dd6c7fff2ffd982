/*
 * Kills an enemy: it sets the death state, stops input buffering, plays either the normal death or
 * the decapitation animation and sound, and spawns the death effect if one is set. With Decap set
 * it also spawns a head object, scaled and tinted like the body and launched along DecapForce
 * mirrored by facing.
 */
using UnityEngine;

public class EnemyDeathAL : ActionLogic
{
    private Enemy Enemy { get; set; }
    /// <summary>
    /// Read by RunAction, so it must be set before the action runs; nothing here resets it.
    /// </summary>
    public bool Decap { get; set; }

    public EnemyDeathAL()
    {
    }

    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        Enemy = Parent.GetComponent<Enemy>();
    }

    public override void RunAction()
    {
        // Runs even when Parent is already dead, unlike the attack and block actions.
        base.RunAction();

        Parent.SetState(new EnemyDeathCS());
        IsAcceptingInputBuffer = false;

        if (!Decap)
        {
            Parent.PlayAnimForced("Death");
            Parent.SoundPlayer.PlaySoundDistance(Enemy.DeathSound, Enemy.Position);
        }
        else
        {
            Parent.PlayAnimForced("Decap");
            Parent.SoundPlayer.PlaySoundDistance(Enemy.DecapSound, Enemy.Position);

            SpawnHead();
        }

        if (Enemy.DeathPTFX != null)
        {
            GameObject deathPTFXInst = GameObject.Instantiate(Enemy.DeathPTFX);
            deathPTFXInst.transform.position = Parent.GoreSpawnPoint.transform.position;
        }
    }

    private void SpawnHead()
    {
        // A Unity object tests false when null or destroyed, so enemies without a head prefab skip
        // the head.
        if (Enemy.HeadObj)
        {
            GameObject head = Instantiate(Enemy.HeadObj);
            head.transform.localScale = transform.localScale;

            SpriteRenderer spriteRenderer = head.GetComponent<SpriteRenderer>();
            spriteRenderer.color = Enemy.CharacterAnimation.SpriteFX.ColourDefault;

            head.transform.position = Enemy.DecapTrans.transform.position;
            // x is mirrored by facing; for example DecapForce (100, 200) with FacingDir -1 gives
            // (-100, 200) and a torque of -(-100) * 0.2 = 20, opposite in sign to the horizontal
            // push.
            Vector2 launchForce = new Vector2(Enemy.DecapForce.x * Enemy.CharacterAnimation.FacingDir, Enemy.DecapForce.y);
            head.GetComponent<Rigidbody2D>().AddForce(launchForce);
            head.GetComponent<Rigidbody2D>().AddTorque(-launchForce.x * 0.2f);
        }
    }
}
