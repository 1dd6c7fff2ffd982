/*
 * Base class for boss enemies. Its fixed overrides turn off stun, decapitation, the spawn
 * animation, staggering and the default AI, and mark every boss as reckless. A subclass calls
 * InitiateHPBar at start-up to create the on-screen boss meter and begin achievement recording.
 * RunDeathAction later destroys that meter and reports the defeat. DestroyAllEnemiesSpawnedByBoss
 * lets a subclass clear out the minions it created.
 */
using UnityEngine;

public class Boss : Enemy
{
    [SerializeField] private BossType BossType;

    private GameObject HealthBarObject { get; set; }
    protected override bool IsBoss { get { return true; } }
    protected override float StunDuration { get { return 0f; } }
    protected override float StunThreshold { get { return float.PositiveInfinity; } }
    protected override bool Decapable { get { return false; } }
    protected override bool HasSpawnAnimation { get { return false; } }
    public override bool IsReckless { get { return true; } }

    protected void InitiateHPBar()
    {
        // The meter object is kept in HealthBarObject so that RunDeathAction can destroy it when
        // the boss dies.
        HealthBarObject = GameObjectFactory.CreateObject(PathFinder.ForUIPrefab("Boss Meter"), null);
        BossHealthMeter hpMeter = HealthBarObject.GetComponent<BossHealthMeter>();
        hpMeter.BossName = GetBossName();
        hpMeter.bossObject = this.gameObject;

        // Achievement recording starts here, and the stage records which boss it holds, so the
        // pairing BossDefeated call in RunDeathAction has something to close.
        this.Stage.AchievementManager.StartRecordingBossProgress();
        this.Stage.BossTypeForStage = BossType;
    }

    private string GetBossName()
    {
        // Maps the serialized BossType to the name shown on the meter; any type not listed gets an
        // empty string, so its meter shows no name.
        switch(this.BossType)
        {
        case BossType.THORN_BEAST:
            return "Thorn Beast";

        case BossType.BANSHEE_QUEEN:
            return "Banshee Queen";

        case BossType.WEREBEAST:
            return "Lupus Rex";

        case BossType.MOTHER_BEHOLDER:
            return "Mother Beholder";

        case BossType.ICE_BEAST:
            return "Ice Beast";

        case BossType.IMP:
            return "Malikesh";

        case BossType.HOGRE:
            return "Hogre";

        case BossType.VROLL:
            return "Lord Vroll";

        case BossType.DRAGON:
            return "Dragon Vroll";

        case BossType.SOUL_VROLL:
            return "Spirit of Vroll";

        default:
            return string.Empty;
        }
    }

    protected override void InitiateAI()
    {
        // Boss overrides this method because it doesn't need a default AI
    }

    public override void Stagger()
    {
        //Bosses don't get staggered from HP loss
    }

    /// <summary>
    /// Subclasses that override this should call the base version after their own death logic, so
    /// the meter is removed and the defeat is reported.
    /// </summary>
    protected override void RunDeathAction()
    {
        Destroy(HealthBarObject);
        
        this.Stage.AchievementManager.BossDefeated(this.BossType);
    }

    protected void DestroyAllEnemiesSpawnedByBoss()
    {
        // Only objects tagged "Enemy" are searched, so a spawned enemy with another tag survives
        // the boss.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject obj in objs)
        {
            if (obj.GetComponent<Enemy>())
            {
                Enemy en = obj.GetComponent<Enemy>();
                // Enemies that are already dead are skipped, so Kill runs only on live enemies
                // flagged SpawnedByBoss.
                if (!en.IsDead)
                {
                    if (en.SpawnedByBoss)
                    {
                        en.Kill();
                    }
                }
            }
        }
    }
}
