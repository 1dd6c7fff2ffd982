using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//The Hogre: leaps between the edges of its arena, calls down sky bolts and smashes with its axe.
//Beaten once, it leaps away and comes back as a fire demon that crashes down from the sky.

public class Hogre : Boss
{
    #region EXTERN

    //The centre of the battle area.  Leap nodes and fire falls are placed around it.
    public GameObject BattleCamCentre;

    //The burning body that falls with the Hogre during a fire leap.
    public GameObject FireBodyObj;

    //The bolt called down from the sky onto the player.
    [SerializeField]
    private GameObject LightningBoltObj;

    public override int HPMax
    {
        get { return 750; }
    }

    public override float GspMax
    {
        get { return 0.85f; }
    }

    public override float Acc
    {
        get { return 5f; }
    }

    public override float Dec
    {
        get { return 10f; }
    }

    public override float Air
    {
        get { return 10f; }
    }

    public override float Frc
    {
        get { return 4.5f; }
    }

    public override float CollisionWidth
    {
        get { return 0.22f; }
    }

    public override float CollisionUpper
    {
        get { return 0.85f; }
    }

    public override float CollisionLower
    {
        get { return 0f; }
    }

    public override float AttackRange
    {
        get { return 0.75f; }
    }

    public override float AttackCooldown
    {
        get { return 1.3f; }
    }

    public override float PlayerTrackingRange
    {
        get { return 20f; }
    }

    public override float ActivationRange
    {
        get { return 20f; }
    }

    public override float KnockbackMultiplier
    {
        get { return 0.6f; }
    }

    public override SoundIdentifier AttackSound
    {
        get { return SoundIdentifier.B_Hogre_Grunt_1; }
    }

    public override SoundIdentifier DeathSound
    {
        get { return SoundIdentifier.B_Hogre_Death; }
    }

    #endregion

    #region INTERN

    //How far the leap nodes are from the battle centre.
    private const float NodeOffsetX = 1.672f;

    private float[] NodesX { get; set; }

    private List<HogreActions> AIActions { get; set; }
    private float ActionCounter { get; set; }
    private float ActionTimeLimit { get; set; }

    //Which form the Hogre is in (0, then 1 once it comes back as a fire demon).
    public int Form { get; set; }

    private HogreStartAL StartAL { get; set; }
    private EnemySearchAndDestroyAL SearchAndDestroy { get; set; }
    private HogreLeapAL LeapAL { get; set; }
    private HogreFireLeapAL FireLeapAL { get; set; }
    private HogreSummonAL SummonAL { get; set; }
    private EnemyStaggerAL StaggerAL { get; set; }
    private HogreDefeatedAL DefeatedAL { get; set; }

    private Color LeapTrailColourStart { get; set; }
    private Color LeapTrailColourEnd { get; set; }
    private Color DeathTrailColourStart { get; set; }
    private Color DeathTrailColourEnd { get; set; }
    private Color FireLightColour { get; set; }

    #endregion

    #region BASICS

    public override void Initiate()
    {
        base.Initiate();

        float centreX = BattleCamCentre.transform.position.x;
        NodesX = new float[] { centreX - NodeOffsetX, centreX + NodeOffsetX };

        LeapTrailColourStart = new Color(1.0f, 0.45f, 0.0f, 0.4f);
        LeapTrailColourEnd = new Color(0.6f, 0.1f, 0.0f, 0.4f);
        DeathTrailColourStart = new Color(1.0f, 0.1f, 0.1f, 0.375f);
        DeathTrailColourEnd = new Color(0.6f, 0f, 0f, 0.375f);
        FireLightColour = new Color(1.0f, 0.475f, 0.0f, 1.0f);

        CharacterAnimation.SpriteFX.AddSpriteTrail();

        ResetAIActions();
        InitiateHPBar();

        Actions[(int)HogreActionOrder.START].RunAction();
    }

    protected override void SetupActions()
    {
        Actions = new List<ActionLogic>();

        StartAL = gameObject.AddComponent<HogreStartAL>();
        Actions.Add(StartAL);

        Actions.Add(gameObject.AddComponent<EnemyAttackAL>());

        SearchAndDestroy = gameObject.AddComponent<EnemySearchAndDestroyAL>();
        Actions.Add(SearchAndDestroy);

        LeapAL = gameObject.AddComponent<HogreLeapAL>();
        Actions.Add(LeapAL);

        FireLeapAL = gameObject.AddComponent<HogreFireLeapAL>();
        Actions.Add(FireLeapAL);

        SummonAL = gameObject.AddComponent<HogreSummonAL>();
        Actions.Add(SummonAL);

        StaggerAL = gameObject.AddComponent<EnemyStaggerAL>();
        Actions.Add(StaggerAL);

        Actions.Add(gameObject.AddComponent<HogreDefeatedFirstTimeAL>());

        DefeatedAL = gameObject.AddComponent<HogreDefeatedAL>();
        Actions.Add(DefeatedAL);

        InitiateActions();
    }

    #endregion

    #region ANIMATION EVENTS

    public override void AE_PlayAttackSound()
    {
        SoundPlayer.PlaySound(SoundIdentifier.E_BigSwing_1);
    }

    //The axe hits the ground.
    public override void AE_ShakeCam()
    {
        Stage.Cam.ShakeCamera(0.15f, 0.65f);
        SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_AxeSmash);
    }

    //The moment the Hogre leaves the ground in the "Leap" animation.
    public override void AE_Launch()
    {
        if (LeapAL.IsActive)
        {
            LeapAL.LeapGo();
        }
        else if (FireLeapAL.IsActive)
        {
            SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_SkyLeap);
            FireLeapAL.LeapGo();
        }
    }

    public override void AE_Summon()
    {
        SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_Summon);

        if (SummonAL.IsActive)
        {
            SummonLightningBolt();
        }
    }

    public override void AE_SummonFinished()
    {
        if (StartAL.IsActive)
        {
            StartAL.SummonFinished();
        }
        else if (SummonAL.IsActive)
        {
            SummonAL.SummonFinished();
        }
    }

    //At the end of the "Fall" animation the Hogre lies open to the final blow.
    public override void AE_ReadyForFinalBlow()
    {
        if (GetComponent<BoxCollider2D>()) { GetComponent<BoxCollider2D>().enabled = true; }
        if (GetComponent<CircleCollider2D>()) { GetComponent<CircleCollider2D>().enabled = true; }

        ReadyForFinalBlow = true;
        Staggered = true;
    }

    public override void AE_DeathFinished()
    {
        StopTrail();
    }

    #endregion

    #region ENEMY METHODS

    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();

        if (!IsDead)
        {
            UpdateActions();
        }
    }

    public override void Stagger()
    {
        if (!LeapAL.IsActive && !FireLeapAL.IsActive)
        {
            StaggerAL.SetStaggerDurationToDefault();
            StaggerAL.RunAction();
        }
    }

    public override void StaggerFinished()
    {
        ChooseNewAction();
    }

    #endregion

    #region ASSET METHODS

    public void StartTrail(int trailType)
    {
        Color colourStart = LeapTrailColourStart;
        Color colourEnd = LeapTrailColourEnd;

        if (trailType == 1)
        {
            colourStart = DeathTrailColourStart;
            colourEnd = DeathTrailColourEnd;
        }

        CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.1f, 0.2f, colourStart, colourEnd, new Vector2(0f, 0.12f));
    }

    public void StopTrail()
    {
        CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
    }

    public void LandOnGround()
    {
        Stage.CreateLandDust(Position);
        Stage.Cam.ShakeCamera(0.08f, 0.35f);
    }

    //Lights the stage up in the colour of fire for a moment.
    public void CreateFireLightUp()
    {
        Stage.AmbientController.ChangeAmbientColour(FireLightColour, 0.1f);

        StartCoroutine(RoutineFireLightUpFade());
    }

    private IEnumerator RoutineFireLightUpFade()
    {
        yield return new WaitForSeconds(0.35f);

        Stage.AmbientController.ChangeBackToDefaultAmbientColour(1.25f);
    }

    private void SummonLightningBolt()
    {
        GameObject boltInst = Instantiate(LightningBoltObj);
        boltInst.transform.position = new Vector2(Player.Position.x, Position.y);
    }

    //Returns which node is the furthest away.
    public float GetFurthestNodeX()
    {
        float FurthestDistance = float.NegativeInfinity;
        float FurthestNodeX = 0f;

        for (int i = 0; i < NodesX.Length; i++)
        {
            float Distance = Mathf.Abs(Position.x - NodesX[i]);

            if (Distance > FurthestDistance)
            {
                FurthestDistance = Distance;
                FurthestNodeX = NodesX[i];
            }
        }

        return FurthestNodeX;
    }

    #endregion

    #region ACTIONS

    private void ResetAIActions()
    {
        AIActions = new List<HogreActions>();

        AIActions.Add(HogreActions.SEARCH_AND_DESTROY);
        AIActions.Add(HogreActions.SUMMON);

        if (Form == 0)
        {
            AIActions.Add(HogreActions.LEAP);
        }
        else
        {
            AIActions.Add(HogreActions.FIRE_LEAP);
        }
    }

    //Goes down the list of possible actions and runs a random one.  When one is chosen, it is taken off the list.  When the list is empty, re-add the actions to the list.
    public void ChooseNewAction()
    {
        CancelAllActions();

        int RandomIndex = UnityEngine.Random.Range(0, AIActions.Count);

        switch (AIActions[RandomIndex])
        {
            case HogreActions.SEARCH_AND_DESTROY:
                RunSearchAndDestroy();
                break;
            case HogreActions.SUMMON:
                SummonAL.RunAction();
                break;
            case HogreActions.LEAP:
                LeapAL.RunAction();
                break;
            case HogreActions.FIRE_LEAP:
                FireLeapAL.RunAction();
                break;
        }

        AIActions.RemoveAt(RandomIndex);
        if (AIActions.Count == 0)
        {
            ResetAIActions();
        }
    }

    //Hunt the player down for a while, then choose something else.
    public void RunSearchAndDestroy()
    {
        ActionCounter = 0f;

        if (Form == 0)
        {
            ActionTimeLimit = UnityEngine.Random.Range(2.8f, 3.65f);
        }
        else
        {
            ActionTimeLimit = UnityEngine.Random.Range(2.2f, 3.1f);
        }

        SearchAndDestroy.RunAction();
    }

    private void UpdateActions()
    {
        if (SearchAndDestroy.IsActive)
        {
            ActionCounter += Time.deltaTime;

            if (ActionCounter >= ActionTimeLimit)
            {
                ChooseNewAction();
            }
        }
    }

    //Called once a leap (or fire leap) has landed and settled.
    public void LeapFinished()
    {
        if (LeapAL.EscapeLeap > 0)
        {
            BeginFireForm();
        }
        else if (!IsDead)
        {
            ChooseNewAction();
        }
    }

    //After its first defeat the Hogre leaps away to the centre of the arena.
    public void LeapEscape()
    {
        LeapAL.EscapeLeap = 1;
        LeapAL.EscapeLeapTargetX = BattleCamCentre.transform.position.x;

        LeapAL.RunAction();
    }

    //The Hogre rises again as a fire demon with its health restored.
    private void BeginFireForm()
    {
        LeapAL.EscapeLeap = 0;

        Form = 1;
        HP = HPMax;
        IsDead = false;

        ActivateColliders();
        FacePlayer();

        SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_FireDemon);
        Stage.Cam.ShakeCamera(0.1f, 0.65f);
        CharacterAnimation.SpriteFX.StartFlashing(3, FlashColourType.RED);
        CreateFireLightUp();

        ResetAIActions();
        ChooseNewAction();
    }

    #endregion

    #region DEATH

    protected override void Die()
    {
        if (Form == 0)
        {
            //Not dead yet: it escapes and comes back in its second form.
            IsDead = true;
            Staggered = false;

            //Running this action ends any other, a leap included, so bring the Hogre back down to the ground.
            Actions[(int)HogreActionOrder.DEFEATED_FIRST_TIME].RunAction();
            FindGround();
            DeactivateColliders();

            SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_Pain);
        }
        else
        {
            base.Die();
        }
    }

    protected override void RunDeathAction()
    {
        FacePlayer();

        DefeatedAL.RunAction();
        FindGround();

        DeactivateColliders();
        base.RunDeathAction();
    }

    protected override void FinalBlow()
    {
        Staggered = false;
        DeactivateColliders();

        SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_Death);

        DefeatedAL.Die();
    }

    #endregion

    //Determines in what order the actions are organized into the Actions List.
    protected enum HogreActionOrder
    {
        START = 0,
        ATTACK = 1,
        SEARCH_AND_DESTROY = 2,
        LEAP = 3,
        FIRE_LEAP = 4,
        SUMMON = 5,
        STAGGER = 6,
        DEFEATED_FIRST_TIME = 7,
        DEFEATED = 8
    }

    private enum HogreActions
    {
        SEARCH_AND_DESTROY,
        SUMMON,
        LEAP,
        FIRE_LEAP
    }
}
