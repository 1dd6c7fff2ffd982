using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//manages a creeper created by the taria miniboss

public class Egg : Enemy
{
    #region EXTERN

    [SerializeField]
    protected GameObject SpawnObj;
    [SerializeField]
    private bool RandomizeInitialVelocity;
    [SerializeField]
    private bool PlaySpawnSound;

    //The amount of hp
    public override int HPMax
    {
        get { return 1; }
    }

    public override float GspMax
    {
        get { return 0.65f; }
    }

    public override float Acc
    {
        get { return 20f; }
    }

    public override float Dec
    {
        get { return 20f; }
    }

    public override float Air
    {
        get { return 20f; }
    }

    public override float Frc
    {
        get { return 6f; }
    }

    public override float CollisionWidth
    {
        get { return 0.09f; }
    }

    public override float CollisionUpper
    {
        get { return 0.09f; }
    }

    public override float CollisionLower
    {
        get { return -0.09f; }
    }

    //The Player almost definitely has to be within this range to be seen.
    public override float PlayerTrackingRange
    {
        get { return 20f; }
    }

    //Must be within this range to be active
    public override float ActivationRange
    {
        get { return 20f; }
    }

    //The amount of time this enemy is stunned for.
    protected override float StunDuration
    {
        get { return 0f; }
    }

    //If the consistent knockback goes over this number, the enemy gets stunned
    protected override float StunThreshold
    {
        // An infinite threshold means knockback never stuns the egg.
        get { return float.PositiveInfinity; }
    }

    protected override float BounceXDegradation
    {
        get { return 0.75f; }
    }
    protected override float BounceYDegradation
    {
        get { return 0.6f; }
    }

    public override SoundIdentifier DeathSound
    {
        get { return SoundIdentifier.I_Impact_Squishy; }
    }

    protected virtual float MinimumHatchTime
    {
        get { return 1.3f; }
    }

    protected virtual float MaximumHatchTime
    {
        get { return 2.6f; }
    }

    private bool IsBouncing { get; set; }
    #endregion

    #region INTERN

    public int MoveDir { get; set; }
    #endregion

    #region ENEMY METHODS

    //Override method to get position where the slime starts
    public override void Initiate()
    {
        base.Initiate();                //Initiate the enemy
        SetState(new EggCS());      //Setup the State
        IsBouncing = true;              //It starts off bouncing
        // Gives each egg a random roll speed between 0.2 and 1.5 times GspMax.
        GspMultiplier = Random.Range(0.2f, 1.5f);

        // Launches the egg upward, keeping whatever x velocity it already has.
        float YVelocity = Random.Range(0.5f, 1.7f);       //Get a random initial Y velocity for the slime to spawn with
        Velocity = new Vector2(Velocity.x, YVelocity);
        // Starts the egg airborne so it bounces before settling.
        Grounded = false;

        // When not randomized, MoveDir keeps its current value, which is 0 unless set from
        // outside.
        if (RandomizeInitialVelocity)
        {
            float RandomFloat = Random.value;

            // Random.value lies in 0..1, so each direction has roughly an even chance.
            if (RandomFloat > 0.5f)
            {
                MoveDir = 1;
            }
            else
            {
                MoveDir = -1;
            }
        }

        if (PlaySpawnSound)
        {
            SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Egg_Spawn, Position);
        }

        StartCoroutine(RoutineHatchCountdown());
    }

    //Overriden since the egg does not use any Actions.
    protected override void SetupActions()
    {
    }

    //THE FOLLOWING DON'T CALL BASE METHODS

    //Overriden since the egg has no AI.
    protected override void InitiateAI()
    {

    }

    //The egg has no standard animations.
    public override void UpdateStandardAnimations()
    {
    }
    #endregion

    #region EGG METHODS

    //--------HATCHING--------
    //The egg hatches after a random amount of time.

    private IEnumerator RoutineHatchCountdown()
    {
        float TimeToHatch = Random.Range(MinimumHatchTime, MaximumHatchTime);
        yield return new WaitForSeconds(TimeToHatch);

        Hatch();
    }

    private void Hatch()
    {
        // SpawnObj must carry both Character and Enemy components; otherwise the GetComponent
        // results are null and the next lines throw.
        GameObject Obj = Instantiate(SpawnObj);
        Character Baby = Obj.GetComponent<Character>();

        Baby.SetToPosition(GoreSpawnPoint.transform.position);
        Baby.GetComponent<Enemy>().SpawnedByBoss = true;

        // The egg dies only after the spawned enemy has been placed.
        Die();
    }

    protected override void RunDeathAction()
    {
        SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Egg_Hatch, Position);

        GameObject PTFX = Instantiate(DeathPTFX);
        PTFX.transform.position = GoreSpawnPoint.transform.position;

        // This skips the base death logic and removes the egg at once.
        Destroy(gameObject);
    }
    #endregion

    #region PHYSICS

    //Update called once per frame (in MonoBehaviour)
    public override void UpdateNonFixed()
    {
        base.UpdateNonFixed();

        //The egg will move a little bit after it comes out.
        if (IsBouncing)
        {
            // The egg keeps pushing in MoveDir until the last bounce ends, then stops its input.
            ReceiveXInput(MoveDir);
        }
        else
        {
            ReceiveXInput(0f);
        }

        //Rotate around the Z-Axis based on the velocity.
        transform.Rotate(Vector3.forward * Velocity.x * Time.deltaTime * -400f);
    }
    #endregion

    //Called at the end of the final bounce, when the egg lands on the ground after the final bounce.
    protected override void BounceFinished()
    {
        IsBouncing = false;
    }
}
