/*
 * A player projectile that hits only enemies and carries a hit budget in HP. Every enemy, object
 * or gargoyle it touches drains that budget, and the ball explodes once HP drops below zero.
 * Launch sets damage and budget from Type and configures DamageCoin. After each enemy hit, the
 * enemy's collider is removed from DamageCoin's list once HitDuration has passed.
 */
using UnityEngine;
using System.Collections;

public class ManaBall : Projectile
{
    enum ManaBallType { WEAK, STRONG }

    // Fields
    [SerializeField] GameObject HitObj;
    [SerializeField] ManaBallType Type;

    // Overrides
    protected override float Speed { get { return 3f; } }
    protected override bool CanHitPlayer { get { return false; } }
    protected override bool CanHitEnemies { get { return true; } }
    protected override bool DestroyOnLeavingFrame { get { return true; } }
    protected override SoundIdentifier ImpactSound { get { return SoundIdentifier.I_Plasma_0; } }

    // Properties
    float HitDuration { get; set; }

    int DamageAmount { get; set; }
    int HP { get; set; }
    public float ExtraDamageMultiplier { get; set; }
    public int MaximumEffectiveHP { get; set; }

    #region Launch

    public override void Launch(Vector2 dir, Vector2 pos, SoundPlayer soundPlayer)
    {
        base.Launch(dir, pos, soundPlayer);

        // Change variables

        if (Type == ManaBallType.WEAK)
        {
            // WEAK gets 3 damage and a 250 budget, STRONG gets 5 and 800. ExtraDamageMultiplier
            // and MaximumEffectiveHP are set here but not read in this class.
            HitDuration = 0.14f;
            DamageAmount = 3;
            HP = 250;

            ExtraDamageMultiplier = 0.02f;
            MaximumEffectiveHP = 250;
        }
        else
        {
            HitDuration = 0.3f;
            DamageAmount = 5;
            HP = 800;

            ExtraDamageMultiplier = 0.055f;
            MaximumEffectiveHP = 450;
        }

        DamageCoin.DamageAmount = DamageAmount;
        DamageCoin.KnockbackMultiplier = 0.47f;
        DamageCoin.ActivateColliderList();
    }

    #endregion

    #region Destroy

    public override void HitEnemy(Enemy enemy)
    { // Enemy

        var spawnedHit = Instantiate(HitObj);
        spawnedHit.transform.position = transform.position;

        var glitter = spawnedHit.transform.Find("glitter");
        var burst = spawnedHit.transform.Find("burst");

        // Moving right turns the effect's children to 90 degrees on Y; moving left or standing
        // still uses 270.
        if (Velocity.x > 0)
        {
            glitter.transform.localEulerAngles = new Vector3(-25.0f, 90.0f, 0.0f);
            burst.transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        }
        else
        {
            glitter.transform.localEulerAngles = new Vector3(-25.0f, 270.0f, 0.0f);
            burst.transform.localEulerAngles = new Vector3(0.0f, 270.0f, 0.0f);
        }

        // An enemy hit costs the enemy's maximum HP, adjusted by the limits in LoseHP.
        LoseHP(enemy.HPMax);

        StartCoroutine(DropEnemyFromColliderList(enemy.GetComponent<Collider2D>()));
    }

    public override void HitOther()
    { // Objects
        // Objects cost 80, so a WEAK ball goes 250, 170, 90, 10 and explodes on the fourth hit at
        // -70.
        LoseHP(80);
    }

    public override void HitGargoyle()
    { // Ignore the rule HP threshold if hit gargoyle
        // 1000 is more than either starting budget, so a single gargoyle hit always explodes the
        // ball.
        LoseHP(1000);
    }

    // Damage Methods
    void LoseHP(int amount)
    {
        // Prevents dealing too much damage from multiples of the same projectile
        if (amount < 20) amount = 20;
        if (amount >= 600) amount = 1000;

        // Costs below 20 count as 20, and costs of 600 or more count as 1000. A WEAK ball hitting
        // an enemy with HPMax 10 drops to 230, while an enemy with HPMax 600 explodes it at once.
        HP -= amount;

        // The test is strictly below zero. A WEAK ball hit by an enemy with HPMax 250 ends at
        // exactly 0, survives with the hit sound, and explodes on its next hit.
        if (HP < 0)
        {
            HP = 0;
            Explode(true, true);
        }
        else
        {
            SoundPlayer.PlaySoundDistance(SoundIdentifier.I_Plasma_1, transform.position);
        }
    }

    IEnumerator DropEnemyFromColliderList(Collider2D colliderToDrop)
    {
        // The enemy stays in ColliderList for HitDuration (0.14 s or 0.3 s). The removal then
        // loops over a copy, so List.Remove cannot break the enumeration.
        yield return new WaitForSeconds(HitDuration);

        // Create a copy of the ColliderList
        var colliderListCopy = new System.Collections.Generic.List<Collider2D>(DamageCoin.ColliderList);

        // Remove enemy from the list
        foreach (var collider in colliderListCopy)
        {
            if (collider == colliderToDrop)
            {
                DamageCoin.ColliderList.Remove(colliderToDrop);
            }
        }
    }

    #endregion
}
