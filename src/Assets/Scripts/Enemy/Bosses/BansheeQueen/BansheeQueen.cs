/*
 * Banshee Queen boss: fixed stats plus five action logics, registered in SetupActions in the order
 * fly, birth, scream, death, teleport. Initiate shows the HP bar and starts in the fly action;
 * ChooseNewAction then picks birth or scream from a pool that empties and refills. Animation
 * events drive the scream charge-up, the scream particle effect and egg spawning. Falling HP
 * raises the phase, which adds eggs per birth, and knockback damage builds toward a teleport while
 * flying. Death plays the death action, stops effects and kills everything the boss spawned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BansheeQueen : Boss
{
    /// <summary>
    /// These values index Actions directly, so they must match the Add order in SetupActions;
    /// teleport sits at index 4 and is reached only through its field.
    /// </summary>
    private enum BansheeActionOrder
    {
        FLY = 0,
        BIRTH,
        SCREAM,
        DEATH
    }

    /// <summary>
    /// Only the choices that ChooseNewAction draws from at random; fly and death are run directly.
    /// </summary>
    private enum BansheeActions
    {
        BIRTH = 0,
        SCREAM
    }

    // Public properties
    public override int HPMax { get { return 1950; } }
    public override float GspMax { get { return 1.4f; } }
    public override float Acc { get { return 10f; } }
    public override float Dec { get { return 12f; } }
    public override float Air { get { return 5f; } }
    public override float Frc { get { return 4f; } }
    public override float CollisionWidth { get { return 0.175f; } }
    public override float CollisionUpper { get { return 1.44f; } }
    public override float CollisionLower { get { return 0f; } }
    public override float AttackRange { get { return 0.9f; } }
    public override float RangedAttackCooldown { get { return 1.5f; } }
    public override float AttackCooldown { get { return 1.50f; } }
    public override float PlayerTrackingRange { get { return 20f; } }
    public override float ActivationRange { get { return 20f; } }
    /// <summary>
    /// Overrides the infinite threshold from Boss, but here reaching it triggers a teleport instead
    /// of a stun (see KnockBack).
    /// </summary>
    protected override float StunThreshold { get { return 90f; } }
    public override float KnockbackMultiplier { get { return 0.6f; } }
    public override SoundIdentifier AttackSound { get { return SoundIdentifier.None; } }
    public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Tyrant_Death; } }

    // Damage multipliers
    public override float MeleeDamageMultiplier { get { return 2.0f; } }
    public override float FireDamageMultiplier { get { return 1f; } }
    public override float IceDamageMultiplier { get { return 1f; } }
    public override float MagicDamageMultiplier { get { return .90f; } }

    // Private Properties
    private List<BansheeActions> AIActions { get; set; }
    private GameObject SpawnNode { get; set; }
    [SerializeField] private GameObject FireballObj;
    [SerializeField] private GameObject WitchEggObj;
    [SerializeField] private GameObject WitchEggSpawnObj;
    [SerializeField] private GameObject ScreamObj;
    [SerializeField] public GameObject VanishObj;

    private ParticleSystem ScreamPTFX { get; set; }
    private ParticleSystem ScreamChargeUp { get; set; }

    private BansheeFlyAL FlyAL { get; set; }
    private BansheeBirthAL BirthAL { get; set; }
    private int Phase { get; set; }
    private int NumberOfEggs { get; set; }
    private BansheeScreamAL ScreamAL { get; set; }
    private BansheeTeleportAL TeleportAL { get; set; }

    public override void Initiate()
    {
        base.Initiate();
        InitiateHPBar();
        NumberOfEggs = 1;
        // Find returns null if these child objects are missing, and the chained member access then
        // throws, so the prefab must contain "SpawnNode" and "Scream Charge Up".
        SpawnNode = CharacterTrans.transform.Find("SpawnNode").gameObject;
        ScreamChargeUp = CharacterTrans.transform.Find("Scream Charge Up").GetComponent<ParticleSystem>();
        ResetAIActions();
        RunFlyAction();
    }

    /// <summary>
    /// The order of the Add calls fixes each action's index for BansheeActionOrder.
    /// </summary>
    protected override void SetupActions()
    {
        Actions = new List<ActionLogic>();

        FlyAL = gameObject.AddComponent<BansheeFlyAL>();
        Actions.Add(FlyAL);

        BirthAL = gameObject.AddComponent<BansheeBirthAL>();
        Actions.Add(BirthAL);

        ScreamAL = gameObject.AddComponent<BansheeScreamAL>();
        Actions.Add(ScreamAL);

        Actions.Add(gameObject.AddComponent<BansheeDeathAL>());

        TeleportAL = gameObject.AddComponent<BansheeTeleportAL>();
        // The teleport action is handed the fly action directly instead of looking it up by index.
        TeleportAL.FlyAL = FlyAL;
        Actions.Add(TeleportAL);

        InitiateActions();
    }

    /// <summary>
    /// Animation event: a light side shake and the charge-up particles, which keep playing until
    /// AE_PlayScreamSound stops them.
    /// </summary>
    public override void AE_Stomp()
    {
        CharacterAnimation.SpriteFX.Shaker.SideShake(0.025f, 1.5f);
        ScreamChargeUp.Play();
    }

    /// <summary>
    /// Animation event at the scream itself: it ends the charge-up, starts the scream action's
    /// movement and spawns the scream effect.
    /// </summary>
    public override void AE_PlayScreamSound()
    {
        SoundPlayer.PlaySound(SoundIdentifier.B_Banshee_Scream);   
        ScreamChargeUp.Stop();
        ScreamAL.StartMovement();
        CreateScreamPTFX();
    }

    public override void AE_SpawnFinished()
    {      
        this.BirthAL.BirthFinished();
    }

    public override void AE_SpawnEnemy()
    {
        SoundPlayer.PlaySound(SoundIdentifier.B_Banshee_Birth);

        // Create a spawn effect
        GameObject ptfxInst = Instantiate(WitchEggSpawnObj);
        ptfxInst.transform.position = SpawnNode.transform.position;

        // NumberOfEggs is 1, 2 or 3 depending on the phase. Each egg gets a random speed
        // multiplier between 2 and 3 and heads in the boss's facing direction.
        for (int i = 0; i < NumberOfEggs; i++)
        {
            // Create the witch egg

            GameObject eggSpawn = Instantiate(WitchEggObj);
            Egg egg = eggSpawn.GetComponent<Egg>();
            egg.GspMultiplier = UnityEngine.Random.Range(2f, 3f);
            egg.SetToPosition(SpawnNode.transform.position);
            egg.MoveDir = CharacterAnimation.FacingDir;
            egg.SpawnedByBoss = true;
        }
    }

    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();
        // Once a scream effect has been created, it is moved every frame so that it follows the
        // boss.
        if (ScreamPTFX != null)
        {
            UpdateScreamPosition();
        }
    }

    public override void UpdateStandardAnimations()
    {
        PlayAnim("Idle");
    }

    /// <summary>
    /// Refills the pool with one BIRTH and one SCREAM.
    /// </summary>
    private void ResetAIActions()
    {
        AIActions = new List<BansheeActions>();
        AIActions.Add(BansheeActions.BIRTH);
        AIActions.Add(BansheeActions.SCREAM);
    }

    public void RunFlyAction()
    {
        Actions[(int)BansheeActionOrder.FLY].RunAction();
    }

    /// <summary>
    /// Removing the chosen entry makes the choices come in pairs. For example, if SCREAM is drawn
    /// from [BIRTH, SCREAM], the pool becomes [BIRTH], so the next call must run BIRTH and then
    /// refills the pool. No action can therefore run more than twice in a row.
    /// </summary>
    public void ChooseNewAction()
    {
        CancelAllActions();

        // The integer overload of Random.Range leaves out the maximum, so i always falls between 0
        // and Count - 1.
        int i = UnityEngine.Random.Range(0, AIActions.Count);
        switch (AIActions[i])
        {
            case BansheeActions.BIRTH:
                {
                    Actions[(int)BansheeActionOrder.BIRTH].RunAction();
                    break;
                }

            case BansheeActions.SCREAM:
                {
                    Actions[(int)BansheeActionOrder.SCREAM].RunAction();
                    break;
                }
        }

        AIActions.RemoveAt(i);
        if (AIActions.Count == 0)
        {
            ResetAIActions();
        }
    }

    public void CreateScreamPTFX()
    { 
        GameObject ptfxInst = Instantiate(ScreamObj);
        ScreamPTFX = ptfxInst.GetComponent<ParticleSystem>();
        // A facing direction of 1 yields a Y rotation of 90; any other value uses 270, which
        // mirrors the effect for a boss facing left.
        if (CharacterAnimation.FacingDir == 1)
        {
            ptfxInst.transform.localEulerAngles = new Vector3(0, 90, 90);
        }
        else
        {
            ptfxInst.transform.localEulerAngles = new Vector3(0, 270, 90);
        }

        UpdateScreamPosition();
    }

    private void UpdateScreamPosition()
    {
        // The effect sits 0.545 units ahead in the facing direction and 0.955 units up; facing -1
        // turns the x offset into -0.545.
        ScreamPTFX.transform.position = Position + (Vector2.right * CharacterAnimation.FacingDir * 0.545f) + (Vector2.up * 0.955f);
    }

    /// <summary>
    /// Knockback damage keeps adding up even when the boss is not flying, but the teleport fires
    /// only while FlyAL is active. Example: with the threshold at 90, hits of 40 and 40 give 80 and
    /// nothing happens; a third hit of 40 makes 120, which triggers the teleport and resets the
    /// total to 0.
    /// </summary>
    protected override void KnockBack(int dir, int damage)
    {
        base.KnockBack(dir, damage);

        //Stun the boss if threshold is met
        StunBuildUp += damage;
        if (FlyAL.IsActive && StunBuildUp >= StunThreshold)
        {
            TeleportAL.RunAction();
            StunBuildUp = 0;
        }
    }

    /// <summary>
    /// The phase moves up at most one step per call. Example with HPMax 1950: HP 1200 gives 0.615,
    /// so the phase becomes 1 with two eggs; HP 600 gives 0.308, so the next call sets phase 2 with
    /// three eggs. A single hit that drops HP below 0.33 from phase 0 reaches only phase 1 on that
    /// call.
    /// </summary>
    protected override void TakeDamage()
    {
        if (Phase < 2)
        {
            float hpPerc = (float)HP / HPMax;
            if (Phase == 0)
            {
                if (hpPerc <= 0.66f)
                {
                    Phase = 1;
                    NumberOfEggs = 2;
                }
            }
            else if (Phase == 1)
            {
                if (hpPerc <= 0.33f)
                {
                    Phase = 2;
                    NumberOfEggs = 3;
                }
            }
        }
    }

    /// <summary>
    /// The death action starts first; then the charge-up and scream effects stop and the spawned
    /// eggs and enemies are killed, before the base version removes the HP bar and reports the
    /// defeat.
    /// </summary>
    protected override void RunDeathAction()
    {
        Actions[(int)BansheeActionOrder.DEATH].RunAction();
        ScreamChargeUp.Stop();
        Stage.Cam.ShakeCamera(0.125f, 0.55f);
        if (ScreamPTFX != null)
        {
            ScreamPTFX.Stop();
        }
        DestroyAllEnemiesSpawnedByBoss();
        base.RunDeathAction();
    }
}
