/*
 * Drives a two-element boss fight. Initiate caches the sword, footstep and aura particle systems,
 * the colours and a light, then runs the sit action, and BeginBattle starts the loop with a random
 * element shift. Action components are added to Actions in the same order as VrollActionOrder so
 * they can be run by enum index. ActionCurrent records which of three top-level behaviours is
 * running, so callbacks such as AE_AttackFinished, ActionFinished and TeleportFinished can pick
 * the next step. AttackCount against AttackLimit ends each attack round, and SearchAndDestroyPhase
 * makes teleports alternate between a power attack and a swap to the other element. ElementalMode
 * selects particles, light, trail colours, projectiles and damage multipliers, and once HP falls
 * to 75% each element change also spawns debris or ice bursts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boss built on VrollBoss; the overrides below fix its HP, movement, ranges and damage
/// multipliers, and its behaviour runs through the action components added in SetupActions.
/// </summary>
public class LordVroll : VrollBoss
{
    [SerializeField]
    GameObject VanishPTFX = null;
    [SerializeField]
    GameObject FireballObj = null;
    [SerializeField]
    GameObject IceMeteorObj = null;

    [SerializeField]
    GameObject FlamingDebrisObj = null;
    [SerializeField]
    GameObject IceBurstObj = null;
    
    public GameObject DragonVroll = null;
    [SerializeField]
    GameObject SoulFormTransformObj = null;
    [SerializeField]
    GameObject AngelItem = null;

    /// <summary>
    /// Attack variant reported by the AE_SetAttack animation event; AE_ShakeCam reacts only to
    /// variant 2, and Stagger picks its animation by whether it is 0.
    /// </summary>
    int AttackType;

    ParticleSystem[] FireSwordPTFX { get; set; }
    ParticleSystem[] IceSwordPTFX { get; set; }

    ParticleSystem FireOnPTFX { get; set; }
    ParticleSystem IceOnPTFX { get; set; }

    ParticleSystem FootstepFire { get; set; }
    ParticleSystem FootstepIce { get; set; }

    Light ElementalLight { get; set; }

    EnemySearchAndDestroyAL SearchAndDestroy { get; set; }
    VrollElementalShiftAL ElementalShiftAL { get; set; }
    VrollActionFinishAL ActionFinishAL { get; set; }
    EnemyStaggerAL StaggerAL { get; set; }
    VrollTransformAL TransformAL { get; set; }
    public VrollDefeatAL DefeatAL { get; set; }

    public enum VrollElementalMode
    {
        NONE,
        FIRE,
        ICE
    };
    /// <summary>
    /// Element currently applied. It is separate from ElementalShiftAL.ElementalMode, which holds
    /// the element the next shift will switch to until AE_Summon applies it through
    /// ChangeToElement.
    /// </summary>
    VrollElementalMode ElementalMode { get; set; } = VrollElementalMode.NONE;

    /// <summary>
    /// Indices into Actions: SetupActions must add components in exactly this order, because each
    /// RunAction call here finds its component by casting one of these values to int.
    /// </summary>
    protected enum VrollActionOrder
    {
        SIT,
        SEARCH_AND_DESTROY,
        ATTACK,
        POWER_ATTACK,
        ELEMENTAL_SHIFT,
        ACTION_FINISH,
        TELEPORT,
        STAGGER,
        DEFEAT,
        TRANSFORM
    }

    /// <summary>
    /// Counts finished attack rounds since the last element swap: a value of 1 makes the next
    /// teleport lead into a power attack, and any other value leads into an element swap, which
    /// resets it to 0.
    /// </summary>
    int SearchAndDestroyPhase { get; set; } = 0;

    /// <summary>
    /// Top-level behaviour stored in ActionCurrent; the callbacks switch on it to choose the
    /// follow-up action, so it has to be set before the matching action is run.
    /// </summary>
    enum VrollActions
    {
        SEARCH_AND_DESTROY,
        POWER_ATTACK,
        ELEMENTAL_SHIFT
    }
    VrollActions ActionCurrent { get; set; } = VrollActions.SEARCH_AND_DESTROY;

    /// <summary>
    /// Attacks made in the current search-and-destroy round; the round ends once AttackCount
    /// reaches AttackLimit, which Initiate sets to 2.
    /// </summary>
    int AttackCount { get; set; } = 0;
    int AttackLimit { get; set; } = 0;

    OldCameraFollow Cam { get; set; } = null;

    /// <summary>
    /// With 1850 HP, UpdatePhase enters phase 1 at 1387 HP or below, since 1387/1850 is about
    /// 0.7497 and 1388/1850 about 0.7503.
    /// </summary>
    public override int HPMax { get { return 1850; } }
    public override float GspMax { get { return 1.0f; } }
    public override float Acc { get { return 13.0f; } }
    public override float Dec { get { return 15.0f; } }
    public override float Air { get { return 10.0f; } }
    public override float Frc { get { return 7.5f; } }

    public override float CollisionWidth { get { return 0.3f; } }
    public override float CollisionUpper { get { return 0.9f; } }
    public override float CollisionLower { get { return 0.0f; } }
    public override float AttackRange { get { return 0.85f; } }
    public override float RangedAttackCooldown { get { return 0.5f; } }
    public override float AttackCooldown { get { return 0.5f; } }
    public override float PlayerTrackingRange { get { return 100.0f; } }
    public override float ActivationRange { get { return 100.0f; } }
    public override float RangeMin { get { return 1.5f; } }
    public override float RangeMax { get { return 3.85f; } }
    public override float KnockbackMultiplier { get { return 0.9f; } }

    public override SoundIdentifier AttackSound { get { return SoundIdentifier.None; } }
    public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Tyrant_Death; } }

    public override float MeleeDamageMultiplier { get { return 1.0f; } }
    public override float FireDamageMultiplier { get { return 1.0f; } }
    public override float IceDamageMultiplier { get { return 1.0f; } }

    public Vector2 StartingBattlePosition { get; set; }

    //Swords
    Color FireTrailColourStart { get; set; }
    Color FireTrailColourEnd { get; set; }

    Color IceTrailColourStart { get; set; }
    Color IceTrailColourEnd { get; set; }

    Color AmbientColourFire { get; set; }
    Color AmbientColourIce { get; set; }

    Transform FootstepTrans { get; set; } = null;

    /// <summary>
    /// Makes the laugh play once, on the first frame the player's HP is seen at 0.
    /// </summary>
    bool HasLaughed { get; set; } = false;

    /// <summary>
    /// Stays 0 until HP drops to 75%, then 1 for the rest of the fight; phase 1 makes
    /// ChangeToElement spawn flaming debris or ice bursts.
    /// </summary>
    int Phase { get; set; } = 0;

    public override void Initiate()
    {
        // Order matters: SetupPTFX must fill the sword particle arrays before anything switches
        // element effects on or off, and ElementalLight must be found before SetLightColour, which
        // disables it for the starting NONE mode.
        base.Initiate();
        SetupPTFX();
        AttackLimit = 2;

        StartingBattlePosition = new Vector2(9.05f, 0.138f);
        Cam = Camera.main.GetComponent<OldCameraFollow>();
        // Places the boss at a spot other than StartingBattlePosition with colliders off; Arise
        // later teleports it to the battle spot.
        SetToPosition(new Vector3(10.461f, 0.302f, 0.0f));
        DeactivateColliders();
        FacePlayer();

        FootstepTrans = CharacterTrans.transform.Find("Footstep");
        FootstepFire = transform.Find("Footstep Fire").GetComponent<ParticleSystem>();
        FootstepIce = transform.Find("Footstep Ice").GetComponent<ParticleSystem>();

        FireTrailColourStart = new Color(1.0f, 0.4f, 0.0f, 0.6f);
        FireTrailColourEnd = new Color(1.0f, 0.0f, 0.0f, 0.6f);

        IceTrailColourStart = new Color(0.0f, 0.4f, 1.0f, 0.6f);
        IceTrailColourEnd = new Color(0.0f, 0.0f, 1.0f, 0.6f);

        AmbientColourFire = Color.red;
        AmbientColourIce = new Color(0.0f, 0.255f, 1.0f, 1.0f);

        ElementalLight = transform.Find("Elemental Light").GetComponent<Light>();
        SetLightColour();
        CharacterAnimation.SpriteFX.AddSpriteTrail();

        // Finds the sit component by its VrollActionOrder index, which requires Actions to have
        // been built by SetupActions.
        Actions[(int)VrollActionOrder.SIT].RunAction();
    }
    void SetupPTFX()
    {
        // Both sword anchors are children of CharacterTrans; index 0 is the left sword and 1 the
        // right, and each holds a flame and an ice particle child.
        Transform[] Swords = new Transform[2]
        {
                CharacterTrans.transform.Find("Sword PTFX Left"),
                CharacterTrans.transform.Find("Sword PTFX Right")
        };
        FireSwordPTFX = new ParticleSystem[2];
        IceSwordPTFX = new ParticleSystem[2];
        for (int i = 0; i < FireSwordPTFX.Length; i++)
        {
            FireSwordPTFX[i] = Swords[i].transform.Find("Flame PTFX").GetComponent<ParticleSystem>();
            IceSwordPTFX[i] = Swords[i].transform.Find("Ice PTFX").GetComponent<ParticleSystem>();
        }

        FireOnPTFX = transform.Find("Flame On PTFX").GetComponent<ParticleSystem>();
        IceOnPTFX = transform.Find("Ice On PTFX").GetComponent<ParticleSystem>();
    }
    protected override void SetupActions()
    {
        // Each Add must follow VrollActionOrder (SIT, SEARCH_AND_DESTROY, ATTACK, POWER_ATTACK,
        // ELEMENTAL_SHIFT, ACTION_FINISH, TELEPORT, STAGGER, DEFEAT, TRANSFORM); inserting or
        // reordering here without changing the enum makes index lookups run the wrong action.
        // Components that the boss configures directly are also kept in their own properties.
        Actions = new List<ActionLogic>();

        //Sit
        Actions.Add(gameObject.AddComponent<VrollSitAL>());
        
        //Search and destroy
        SearchAndDestroy = gameObject.AddComponent<EnemySearchAndDestroyAL>();
        Actions.Add(SearchAndDestroy);

        //Attack
        Actions.Add(gameObject.AddComponent<EnemyAttackAL>());

        //Power Attack
        Actions.Add(gameObject.AddComponent<VrollPowerAttackAL>());

        //Elemental Shift
        ElementalShiftAL = gameObject.AddComponent<VrollElementalShiftAL>();
        Actions.Add(ElementalShiftAL);

        //Action Finish
        ActionFinishAL = gameObject.AddComponent<VrollActionFinishAL>();
        Actions.Add(ActionFinishAL);

        //Teleport
        Actions.Add(gameObject.AddComponent<VrollTeleportAL>());

        //Stagger
        StaggerAL = gameObject.AddComponent<EnemyStaggerAL>();
        Actions.Add(StaggerAL);

        //Defeat
        DefeatAL = gameObject.AddComponent<VrollDefeatAL>();
        Actions.Add(DefeatAL);

        //Transform
        TransformAL = gameObject.AddComponent<VrollTransformAL>();
        Actions.Add(TransformAL);


        InitiateActions();
    }
    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();
        // Player.HP == 0 stays true after the player first reaches zero, so HasLaughed is what
        // stops a new laugh coroutine from being started every frame.
        if(!HasLaughed && Player.HP == 0)
        {
            HasLaughed = true;
            StartCoroutine(RoutineLaugh());
        }
        UpdatePhase();
    }
    IEnumerator RoutineLaugh()
    {
        yield return new WaitForSeconds(0.85f);
        SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Laugh);
    }
    void UpdatePhase()
    {
        // Only phase 0 is checked, so the change happens once and HP rising above 75% again never
        // returns the boss to phase 0.
        if(Phase == 0)
        {
            // The cast keeps the division fractional; for example 1400 HP gives about 0.757, still
            // phase 0, while 1387 gives about 0.7497 and sets phase 1.
            float percentHp = (float)HP / HPMax;
            if (percentHp <= 0.75f)
            {
                Phase = 1;
            }
        }
    }
    public void Arise()
    {
        // Vanishes at once and reappears at StartingBattlePosition 0.5 s later, after the 0.15 s
        // fade-out has ended.
        TeleportAway();
        StartCoroutine(RoutineTeleportToStartingPosition());
    }
    public void BeginBattle()
    {
        // HP bar, colliders and music are started before the opening element shift.
        Stage.StartVrollBattle(0);
        InitiateHPBar();
        ActivateColliders();
        SoundPlayer.MusicController.PlayMusic("Maladi Avolation with Solo");

        //Random element choice;
        float value = Random.value;
        if(value > 0.5f)
        {
            ElementalShiftAL.ElementalMode = VrollElementalMode.FIRE;
        }
        else
        {
            ElementalShiftAL.ElementalMode = VrollElementalMode.ICE;
        }
        // ActionCurrent is set before the shift runs so that ActionFinished afterwards routes to
        // search and destroy.
        ActionCurrent = VrollActions.ELEMENTAL_SHIFT;
        ElementalShiftAL.RunAction();


        StartCoroutine(RoutineProjectileTest());
    }

    public override void AE_PlayAttackSound()
    {
        SoundPlayer.PlaySound(SoundIdentifier.E_RedSkeleton_AttackSwish);
    }
    public override void AE_ShakeCam()
    {
        // Only attack variant 2 shakes the camera and throws element projectiles; in NONE mode it
        // still shakes and plays the smash sound but spawns nothing.
        if (AttackType == 2)
        {
            Cam.ShakeCamera(0.15f, 0.65f);
            SoundPlayer.PlaySound(SoundIdentifier.B_Hogre_AxeSmash);
            switch (ElementalMode)
            {
                case VrollElementalMode.FIRE:
                    GameObject clone = Instantiate(FireballObj);
                    // The fireball starts 0.5 units ahead along the facing direction and 0.16 up,
                    // and is launched horizontally in that direction.
                    Vector2 fireballPos = Position + Vector2.right * CharacterAnimation.FacingDir * 0.5f;
                    fireballPos += Vector2.up * 0.16f;
                    clone.transform.position = fireballPos;
                    Projectile projectile = clone.GetComponent<Projectile>();
                    projectile.Launch(new Vector2(CharacterAnimation.FacingDir, 0.0f), fireballPos, SoundPlayer);
                    break;
                case VrollElementalMode.ICE:
                    // Three meteors spawn at the same point with the same launch direction; they
                    // differ only in the speed pair passed to SetMeteorSpeed after Launch.
                    Vector2[] meteorSpeeds = new Vector2[3]
                    {
                        new Vector2(1.5f, 2.5f), new Vector2(2.5f, 3.5f), new Vector2(3.5f, 4.5f)
                    };
                    for(int i = 0; i < meteorSpeeds.Length; i++)
                    {
                        GameObject iceMeteor = Instantiate(IceMeteorObj);
                        Vector2 iceMeteorPos = Position + Vector2.right * CharacterAnimation.FacingDir * 0.5f;
                        iceMeteorPos += Vector2.up * 0.18f;
                        iceMeteor.transform.position = iceMeteorPos;
                        VrollIceMeteor meteorProjectile = iceMeteor.GetComponent<VrollIceMeteor>();
                        meteorProjectile.Launch(new Vector2(CharacterAnimation.FacingDir, 0.0f), iceMeteorPos, SoundPlayer);
                        meteorProjectile.SetMeteorSpeed(meteorSpeeds[i]);

                    }
                    
                    break;
            }
        }
    }
    IEnumerator RoutineProjectileTest()
    {
        while(true)
        {
            yield return new WaitForSeconds(4.0f);

        }
        
    }

    public override void Attack()
    {
        // The trail is started in its fast form (0.27 s fade) for normal attacks; power attacks
        // get the slow form from TeleportFinished.
        Actions[(int)VrollActionOrder.ATTACK].RunAction();
        EnableAttackTrail(false);
    }
    public override void AE_SetAttack(int attackNumber)
    {
        AttackType = attackNumber;
    }
    public override void AE_AttackFinished()
    {
        // Stops whichever attack trail was running before deciding the next step.
        CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
        switch(ActionCurrent)
        {
            case VrollActions.SEARCH_AND_DESTROY:
                // With AttackLimit 2, the first attack gives AttackCount 1 and another search and
                // destroy; the second gives 2, which ends the round.
                AttackCount++;
                if(AttackCount < AttackLimit)
                {
                    RunSearchAndDestroy();
                }
                else
                {
                    MoveToNextSearchAndDestroyPhase();
                }
                break;
            // A power attack is a single strike followed by a 0.8 s finish wait; AttackCount and
            // SearchAndDestroyPhase are left as they are.
            case VrollActions.POWER_ATTACK:
                ActionFinishAL.WaitTime = 0.8f;
                ActionFinishAL.RunAction();
                break;
        }
    }
    /// <summary>
    /// The summon events are shared by the element shift and the death transform: while alive they
    /// end in a 0.5 s finish wait, after death they reveal AngelItem and disable this object.
    /// </summary>
    public override void AE_SummonFinished()
    {
        if (IsDead == false)
        {
            ActionFinishAL.WaitTime = 0.5f;
            ActionFinishAL.RunAction();
        }
        else
        {
            AngelItem.SetActive(true);
            gameObject.SetActive(false);
        }
    }
    public override void AE_Summon()
    {
        if (IsDead == false)
        {
            // Applies the element stored earlier in ElementalShiftAL.ElementalMode by BeginBattle
            // or TeleportFinished.
            ChangeToElement(ElementalShiftAL.ElementalMode);
        }
        else
        {
            TransformAL.Morph(DragonVroll);
        }
    }

    public override void AE_PlayFootstepSound()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.B_Vroll_Footstep, Position);
        // The matching footstep particle is moved to the foot anchor and replayed on each step;
        // NONE mode plays only the sound.
        switch(ElementalMode)
        {
            case VrollElementalMode.FIRE:
                FootstepFire.transform.position = FootstepTrans.transform.position;
                FootstepFire.Play();
                break;
            case VrollElementalMode.ICE:
                FootstepIce.transform.position = FootstepTrans.transform.position;
                FootstepIce.Play();
                break;
        }
    }
    public override void Stagger()
    {
        // Variant 0 uses the first stagger animation; any other AttackType, 2 included, uses the
        // second.
        if(AttackType == 0)
        {
            StaggerAL.StaggerAnimStr = "Stagger Start";
        }
        else
        {
            StaggerAL.StaggerAnimStr = "Stagger Start 2";
        }
        CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();

        StaggerAL.RunAction();
    }
    public override void StaggerFinished()
    {
        // Adding 2 counts a stagger as a full round: with AttackLimit 2 it always reaches the
        // limit (0 becomes 2, or 1 becomes 3), so the boss moves on to the next phase instead of
        // attacking again.
        AttackCount += 2;
        if (AttackCount < AttackLimit)
        {
            RunSearchAndDestroy();
        }
        else
        {
            MoveToNextSearchAndDestroyPhase();
        }
    }

    void MoveToNextSearchAndDestroyPhase()
    {
        // Advances the round counter read by TeleportFinished, clears the attack count for the
        // next round and runs the finish action with a 0.7 s wait.
        SearchAndDestroyPhase++;
        AttackCount = 0;
        ActionFinishAL.WaitTime = 0.7f;
        ActionFinishAL.RunAction();
    }
    public void TeleportAway()
    {
        // The vanish effect sits 0.5 above Position; colliders go off immediately, before the 0.15
        // s fade ends, and the current element's sword particles stop.
        GameObject summonPTFXinstance = Instantiate(VanishPTFX);
        summonPTFXinstance.transform.position = Position + Vector2.up * 0.5f;
        DeactivateColliders();
        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_7);
        FadeOut(0.15f);
        SwitchOffElementEffects(ElementalMode);
    }
    public void TeleportReappear(Vector2 position)
    {
        // Position is set before FacePlayer and FindGround so facing and grounding are worked out
        // at the new spot; colliders and the current element's sword particles come back with it.
        FadeIn(0.3f);
        SetToPosition(position);
        FacePlayer();
        FindGround();
        ActivateColliders();
        SwitchOnElementEffects(ElementalMode);
    }
    void FadeOut(float duration)
    {
        CharacterAnimation.SpriteFX.FadeOut(duration);
    }
    void FadeIn(float duration)
    {
        CharacterAnimation.SpriteFX.FadeIn(duration);
    }
    IEnumerator RoutineTeleportToStartingPosition()
    {
        yield return new WaitForSeconds(0.5f);
        PlayAnim("Idle");
        TeleportReappear(StartingBattlePosition);
    }
    void FlashScreen()
    {
        Fader fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);
        fader.SetFaderColour(FaderColourType.WHITE);
        fader.Fade(1.0f, 0.0f, 0.3f);
        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_2);
    }
    public void RunSearchAndDestroy()
    {
        // Setting ActionCurrent here is what makes AE_AttackFinished and ActionFinished treat the
        // following attacks as part of search and destroy.
        ActionCurrent = VrollActions.SEARCH_AND_DESTROY;
        Actions[(int)VrollActionOrder.SEARCH_AND_DESTROY].RunAction();
    }
    public void ActionFinished()
    {
        // After search and destroy the boss teleports; after a power attack or an element shift it
        // goes back to search and destroy.
        switch(ActionCurrent)
        {
            case VrollActions.SEARCH_AND_DESTROY:
                Actions[(int)VrollActionOrder.TELEPORT].RunAction();
                break;
            case VrollActions.POWER_ATTACK:
            case VrollActions.ELEMENTAL_SHIFT:
                RunSearchAndDestroy();
                break;
        }
    }
    public void TeleportFinished()
    {
        switch (ActionCurrent)
        {
            case VrollActions.SEARCH_AND_DESTROY:
                {
                    // SearchAndDestroyPhase is 1 after the first finished round and 2 after the
                    // second, so teleports alternate: the first leads to a power attack, which
                    // returns to search and destroy, and the next leads to a swap to the opposite
                    // element that resets the count to 0. Teleports under any other ActionCurrent
                    // do nothing here.
                    if(SearchAndDestroyPhase == 1)
                    {
                        ActionCurrent = VrollActions.POWER_ATTACK;
                        EnableAttackTrail(true);
                        // The ambient light takes the element colour and returns to default 1.5 s
                        // later.
                        ChangeAmbientColour(ElementalMode);
                        StartCoroutine(RoutineReturnAmbientColourToDefault(1.5f));
                        Actions[(int)VrollActionOrder.POWER_ATTACK].RunAction();

                    }
                    else
                    {
                        // Any mode other than FIRE, NONE included, swaps to fire.
                        if (ElementalMode == VrollElementalMode.FIRE)
                        {
                            ElementalShiftAL.ElementalMode = VrollElementalMode.ICE;
                        }
                        else
                        {
                            ElementalShiftAL.ElementalMode = VrollElementalMode.FIRE;
                        }
                        ActionCurrent = VrollActions.ELEMENTAL_SHIFT;
                        ElementalShiftAL.RunAction();
                        SearchAndDestroyPhase = 0;
                        
                    }

                    break;
                }
                
        }
    }
    void EnableAttackTrail(bool isSlow)
    {
        // Clear defaults mean NONE mode gives a fully transparent trail; the fire and ice colours
        // have alpha 0.6, which the scaling below reduces to 0.255.
        Color startColour = Color.clear;
        Color endColour = Color.clear;
        float fadeOutDuration = 0.27f;
        if (isSlow)
        {
            // Power attacks keep the trail fading over 0.7 s instead of 0.27 s.
            fadeOutDuration = 0.7f;
        }
        switch (ElementalMode)
        {
            case VrollElementalMode.FIRE:
                startColour = FireTrailColourStart;
                endColour = FireTrailColourEnd;
                break;
            case VrollElementalMode.ICE:
                startColour = IceTrailColourStart;
                endColour = IceTrailColourEnd;
                break;
        }
        startColour.a *= 0.425f;
        endColour.a *= 0.425f;
        CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.15f, fadeOutDuration, startColour, endColour, new Vector2(0.0f, 0.17f));
    }

    void ChangeToElement(VrollElementalMode element)
    {
        // ElementalMode is set first because the effect, light and ambient calls below all use the
        // new value.
        ElementalMode = element;
        SwitchOnElementEffects(ElementalMode);
        Color startColour = Color.clear;
        Color endColour = Color.clear;
        switch(element)
        {
            case VrollElementalMode.FIRE:

                SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_ChangeElement_Fire);
                // The matching element halves damage of its own type and the opposite type deals
                // double; NONE leaves both overrides at their previous values.
                FireDamageMultiplierOverride = 0.5f;
                IceDamageMultiplierOverride = 2.0f;
                FireOnPTFX.Play();

                startColour = FireTrailColourStart;
                endColour = FireTrailColourEnd;

                // In phase 1 each change to fire also throws six flaming debris projectiles.
                if(Phase == 1)
                {
                    LaunchFlamingDebris();
                }
                break;
            case VrollElementalMode.ICE:
                SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_ChangeElement_Ice);
                FireDamageMultiplierOverride = 2.0f;
                IceDamageMultiplierOverride = 0.5f;
                IceOnPTFX.Play();

                startColour = IceTrailColourStart;
                endColour = IceTrailColourEnd;

                if(Phase == 1)
                {
                    CreateIceBursts();
                }
                break;
        }
        // Starts a short trail that RoutineStopElementalChangeTrail stops 0.65 s later; in NONE
        // mode its colours are clear.
        CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1.3f, 0.27f, startColour, endColour, new Vector2(0.0f, 0.3f));
        StartCoroutine(RoutineStopElementalChangeTrail());
        SetLightColour();
        ChangeAmbientColour(ElementalMode);
        StartCoroutine(RoutineReturnAmbientColourToDefault(1.0f));
        // The ambient colour shows the element for 1.0 s and then returns to default; NONE skips
        // the camera shake.
        if(ElementalMode != VrollElementalMode.NONE)
        {
            Cam.ShakeCamera(0.08f, 0.55f);
        }
        DetermineWeakness();
    }

    void SetLightColour()
    {
        switch(ElementalMode)
        {
            case VrollElementalMode.NONE:
                // NONE switches the light off; ice uses a higher intensity than fire (5 against
                // 3).
                ElementalLight.enabled = false;
                break;
            case VrollElementalMode.FIRE:
                ElementalLight.enabled = true;
                ElementalLight.intensity = 3.0f;
                ElementalLight.color = new Color(1.0f, 0.475f, 0.0f, 1.0f);
                break;
            case VrollElementalMode.ICE:
                ElementalLight.enabled = true;
                ElementalLight.intensity = 5.0f;
                ElementalLight.color = new Color(0.0f, 0.753f, 1.0f, 1.0f);
                break;
        }
    }
    IEnumerator RoutineStopElementalChangeTrail()
    {
        yield return new WaitForSeconds(0.65f);
        CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
    }
    void SwitchOnElementEffects(VrollElementalMode element)
    {
        // Each element plays its own sword particles and stops the other set, so at most one set
        // is left playing; NONE stops both sets.
        switch (element)
        {
            case VrollElementalMode.FIRE:
                {
                    foreach(ParticleSystem PTFX in FireSwordPTFX)
                    {
                        PTFX.Play();
                    }
                    SwitchOffElementEffects(VrollElementalMode.ICE);
                    break;
                }
            case VrollElementalMode.ICE:
                {
                    foreach (ParticleSystem PTFX in IceSwordPTFX)
                    {
                        PTFX.Play();
                    }
                    SwitchOffElementEffects(VrollElementalMode.FIRE);
                    break;
                }
            case VrollElementalMode.NONE:
                {
                    SwitchOffElementEffects(VrollElementalMode.FIRE);
                    SwitchOffElementEffects(VrollElementalMode.ICE);
                    break;
                }
        }
    }
    void SwitchOffElementEffects(VrollElementalMode element)
    {
        // FIRE stops the flame set; any other value, NONE included, stops the ice set.
        if (element == VrollElementalMode.FIRE)
        {
            foreach (ParticleSystem PTFX in FireSwordPTFX)
            {
                PTFX.Stop();
            }
        }
        else
        {
            foreach (ParticleSystem PTFX in IceSwordPTFX)
            {
                PTFX.Stop();
            }
        }
    }

    void ChangeAmbientColour(VrollElementalMode element)
    {
        // Element colours blend in over 0.4 s, while the return to default takes 1.25 s.
        float duration = 0.4f;
        switch (element)
        {
            case VrollElementalMode.FIRE:
                Stage.AmbientController.ChangeAmbientColour(AmbientColourFire, duration);
                break;
            case VrollElementalMode.ICE:
                Stage.AmbientController.ChangeAmbientColour(AmbientColourIce, duration);
                break;
            case VrollElementalMode.NONE:
                Stage.AmbientController.ChangeBackToDefaultAmbientColour(1.25f);
                break;
        }
    }

    IEnumerator RoutineReturnAmbientColourToDefault(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ChangeAmbientColour(VrollElementalMode.NONE);
    }

    void LaunchFlamingDebris()
    {
        // Six projectiles fan across 130 degrees centred on straight up: the increment is 130/6 ≈
        // 21.67 and the base angle is -65 + 10.83 + 90 ≈ 35.83, giving about 35.8, 57.5, 79.2,
        // 100.8, 122.5 and 144.2 degrees.
        int flamingDebrisCount = 6;
        float sweepAngle = 130.0f;
        float angleIncrement = sweepAngle / flamingDebrisCount;
        float baseAngle = sweepAngle * -0.5f + angleIncrement * 0.5f + 90.0f;
        for(int i = 0; i < flamingDebrisCount; i++)
        {
            Quaternion rot = Quaternion.AngleAxis(baseAngle + i * angleIncrement, Vector3.forward);
            // Rotating Vector2.right about the z axis turns each angle into a unit direction; each
            // projectile starts 1.15 above Position, pushed 0.1 along its direction.
            Vector2 dir = (Vector2)(rot * Vector2.right);
            GameObject clone = Instantiate(FlamingDebrisObj);
            Vector2 position = Position + dir * 0.1f + Vector2.up * 1.15f;
            clone.transform.position = position;
            Projectile projectile = clone.GetComponent<Projectile>();
            projectile.Launch(dir, position, SoundPlayer);
        }
    }
    void CreateIceBursts()
    {
        // Two lines of bursts run outward at the same time, one to the right and one to the left.
        StartCoroutine(RoutineIceBursts(1));
        StartCoroutine(RoutineIceBursts(-1));
    }
    IEnumerator RoutineIceBursts(int dir)
    {
        float iceBurstSpacingX = 0.75f;
        float edgeExtension = 0.8f;
        // Bursts start one spacing away from Position and step 0.75 every 0.2 s. The stop test
        // checks the next position after spawning, so at least one burst is always placed. From x
        // = 5.0 heading right, bursts appear at 5.75, 6.5, 7.25, 8.0, 8.75 and 9.5, then 10.25
        // passes 9.915 and the loop ends.
        Vector2 iceBurstSpacing = Vector2.right * dir * iceBurstSpacingX;
        Vector2 iceBurstPos = Position + iceBurstSpacing;
        bool spawningBursts = true;
        while(spawningBursts)
        {
            GameObject iceBurstInst = Instantiate(IceBurstObj);
            iceBurstInst.transform.position = iceBurstPos;
            iceBurstInst.GetComponent<IceBurst>().Initiate(SoundPlayer);
            iceBurstPos += iceBurstSpacing;
            // The limits are 9.115 + 0.8 = 9.915 on the right and 2.35 - 0.8 = 1.55 on the left;
            // CreateIceBursts passes dir as +1 or -1, so each line heads towards one of them.
            if(iceBurstPos.x > 9.115f + edgeExtension || iceBurstPos.x < 2.35f - edgeExtension)
            {
                spawningBursts = false;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    protected override void TakeDamage()
    {
        base.TakeDamage();
        // Grunts only while still alive; value > 0.6 gives about a 40% chance, and Random.Range
        // with int bounds picks index 0 or 1.
        if(HP > 0)
        {
            float value = Random.value;
            if(value > 0.6f)
            {
                SoundIdentifier[] grunts = new SoundIdentifier[] { SoundIdentifier.B_Vroll_Grunt_1, SoundIdentifier.B_Vroll_Grunt_2 };

                int randomValue = Random.Range(0, grunts.Length);
                SoundPlayer.PlaySoundDistance(grunts[randomValue], Position);
            }
        }
        
    }
    protected override void RunDeathAction()
    {
        // Colliders go off and ChangeToElement(NONE) stops both sword particle sets, turns the
        // light off and returns the ambient colour to default before the defeat action runs.
        base.RunDeathAction();
        Stage.Cam.ShakeCamera(0.115f, 0.5f);

        DeactivateColliders();
        ChangeToElement(VrollElementalMode.NONE);

        Actions[(int)VrollActionOrder.DEFEAT].RunAction();
        SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Death);
        Stage.VrollDefeated(0);

    }
    public void StandUp()
    {
        PlayAnim("Stand Up");
    }
    public void TransformIntoDragon()
    {
        Actions[(int)VrollActionOrder.TRANSFORM].RunAction();
    }
    public void TransformIntoSoulForm()
    {
        // The soul-form effect spawns at GoreSpawnPoint; the boss's 1.75 s fade-out begins 1.4 s
        // after this call.
        GameObject clone = Instantiate(SoulFormTransformObj);
        clone.transform.position = GoreSpawnPoint.transform.position;
        StartCoroutine(RoutineSoulTransform());

        SoundPlayer.PlaySound(SoundIdentifier.CS_DarkMatter);
    }
    IEnumerator RoutineSoulTransform()
    {
        yield return new WaitForSeconds(1.4f);
        FadeOut(1.75f);
    }
}
