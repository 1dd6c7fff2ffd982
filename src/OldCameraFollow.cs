/*
 * Follows a character or any target transform with a set of orthographic cameras, keeping the view
 * inside per-stage bounds. FixedUpdate computes a smoothed Position: from TrackPlayer's vertical
 * dead zone, speed lead and fall offset when a Character is tracked, or from the bare FollowTarget
 * otherwise. Update then eases zoom and dampening and writes Position to the transform, clamped to
 * bounds widened by zoom, with the Shaker offset added. Inititate must run first, since it creates
 * the Shaker and the look-target object, reads the default zoom and sets the stage bounds. The
 * public event methods retarget, rezoom or swap bounds at runtime, and each bound change is
 * followed by UpdateZoomExtents.
 */
using UnityEngine;

public class OldCameraFollow : MonoBehaviour {

    /// <summary>
    /// Default SmoothDamp time in seconds for Position while a character is followed.
    /// </summary>
    const float DampeningDefault = 0.1f;

    #region Variables

    #region Private Variables 

    /// <summary>
    /// Exposed to the inspector, but Inititate overwrites it with 0.82.
    /// </summary>
    [SerializeField]
    private float YOffset;

    /// <summary>
    /// Bounds actually used for clamping: the stage bounds widened or narrowed by
    /// UpdateZoomExtents.
    /// </summary>
    Vector2 maxXAndYOverride { get; set; }
    Vector2 minXAndYOverride { get; set; }

    // Track Variables
    float xSmooth { get; set; }
    /// <summary>
    /// Lerp rates per second for the intermediate follow point; Inititate sets them to 10 and 4.
    /// </summary>
    float ySmooth { get; set; }
    
    /// <summary>
    /// Height of the vertical dead zone above the last grounded height; half of it applies below.
    /// </summary>
    float LazyY { get; set; }

    /// <summary>
    /// Height the camera aims at. It is held still while an airborne character stays inside the
    /// dead zone.
    /// </summary>
    float TrackedY { get; set; }
    float GroundedY { get; set; }

    float XOffset { get; set; }
    /// <summary>
    /// Intermediate follow point, lerped toward the target before Position smooth-damps toward it.
    /// </summary>
    float FollowX { get; set; }
    float FollowY { get; set; }
    /// <summary>
    /// Unclamped, unshaken camera position; only UpdatePosition applies bounds and shake to the
    /// transform.
    /// </summary>
    Vector3 Position { get; set; }

    public Transform FollowTarget { get; set; }
    Character TargetCharacter;
    float XSpeedOffset { get; set; }
    Shaker Shaker { get; set; }
    
    float OrthoDefault{ get; set; }
    /// <summary>
    /// Setting Ortho pushes the size to every camera in AllCameras at once.
    /// </summary>
    float Ortho
    {
        get
        {
            return _Ortho;
        }
        set
        {
            _Ortho = value;
            foreach (Camera thisCamera in AllCameras)
            {
                thisCamera.orthographicSize = value;
            }
        }
    }
    float _Ortho = 0.0f;
    float OrthoTarget { get; set; }
    /// <summary>
    /// SmoothDamp velocity state for zoom, kept between frames.
    /// </summary>
    float OrthoVelocity;
    float ZoomDuration { get; set; }
    [SerializeField]
    Camera[] AllCameras = null;
    /// <summary>
    /// Helper object created in Inititate. SetLookTarget moves it so the camera looks at an
    /// arbitrary point.
    /// </summary>
    GameObject CamLookTargetObj { get; set; }
    /// <summary>
    /// Current smoothing time, eased toward DampeningTarget by UpdateDampening.
    /// </summary>
    float Dampening { get; set; }
    float DampeningTarget { get; set; }
    #endregion

    #region Public Variables

    public GameObject RememberedLookTarget { get; set; }

    /// <summary>
    /// Stage bounds set by Inititate or the SetNewBoundary methods. For a stage type without a case
    /// in Inititate's switch, these keep their prior value.
    /// </summary>
    public Vector2 maxXAndY = new Vector3 (1000.0f, 1000.0f);
    public Vector2 minXAndY = new Vector3 (0.0f, 0.0f);
    #endregion


    #endregion

    #region Public Functions

    /// <summary>
    /// Must be called before the first Update, which dereferences the Shaker created here.
    /// AllCameras needs at least one entry, because the first camera's size becomes the default
    /// zoom.
    /// </summary>
    public void Inititate(Character targetCharacter, StageType stageType)
    {

        OrthoDefault = AllCameras[0].orthographicSize;
        Ortho = OrthoDefault;
        OrthoTarget = OrthoDefault;
        // Runs here because it needs OrthoDefault, and runs again after the stage bounds are
        // chosen.
        UpdateZoomExtents();

        CamLookTargetObj = new GameObject("Cam Look Target");
        Shaker = gameObject.AddComponent<Shaker>();

        TargetCharacter = targetCharacter;

        FollowTarget = targetCharacter.transform;


        Dampening = DampeningDefault;
        DampeningTarget = DampeningDefault;
        Position = transform.position;
        XOffset = 0.0f;
        YOffset = 0.82f;
        LazyY = 0.5f;
        xSmooth = 10;
        ySmooth = 4;

        // Each stage sets its own bounds. INTRO uses equal min and max, which pins the camera to
        // one point.
        switch (stageType)
        {
            case StageType.BLOOD_GROUNDS:
                maxXAndY = new Vector2(222.2f, 0.2f);
                minXAndY = new Vector2(0.5f, -0.33f);
                break;

            case StageType.BLOOD_TOWER:
                maxXAndY = new Vector2(4.4f, 1000.0f);
                minXAndY = new Vector2(-0.6f, -2.0f);
                break;

            case StageType.HIGHLANDS:
                maxXAndY = new Vector2(123.4f, 1.9f);
                minXAndY = new Vector2(0.42f, -5.34f);
                break;

            case StageType.HIGH_TOWER:
                maxXAndY = new Vector2(7.1f, 2000.0f);
                minXAndY = new Vector2(-1.67f, -2.0f);
                break;

            case StageType.WOLF_WOODS:
                maxXAndY = new Vector2(395.0f, 1000.0f);
                minXAndY = new Vector2(2.5f, 1.21f);
            break;

            case StageType.WOLF_TOWER:
                maxXAndY = new Vector2(2000.0f, 45.4f);
                minXAndY = new Vector2(-10.0f, -2.0f);
            break;

            case StageType.PETRA_WASTE:
                maxXAndY = new Vector2(297.56f, 1000.0f);
                minXAndY = new Vector2(0.0f, -4.0f);
            break;

            case StageType.SEWERS:
                maxXAndY = new Vector2(1000.0f, 1000.0f);
                minXAndY = new Vector2(0.0f, -50.0f);
            break;

            case StageType.OLD_TOWN:
                maxXAndY = new Vector2(148.0f, 1000.0f);
                minXAndY = new Vector2(0.0f, -10.0f);
            break;

            case StageType.THE_GREAT_HALL:
                maxXAndY = new Vector2(18.0f, 18.42f);
                minXAndY = new Vector2(-3.9f, 0.0f);
            break;

            case StageType.CASTLE_BRIDGE:
                maxXAndY = new Vector2(1000.0f, 2000.0f);
                minXAndY = new Vector2(-0.6f, -0.93f);
            break;

            case StageType.VROLLS_CASTLE:
                maxXAndY = new Vector2(9.38f, 1000.0f);
                minXAndY = new Vector2(2.22f, 0.925f);
            break;

            case StageType.SKULL_PUB:
                maxXAndY = new Vector2(12.55f, 0.0f);
                minXAndY = new Vector2(-5.0f, -0.11f);
            break;

            case StageType.INTRO:
                maxXAndY = new Vector2(0.182f, 1.2f);
                minXAndY = new Vector2(0.182f, 1.2f);
            break;
        }

        // Do full parallax update
        SpriteParallaxer[] SpriteParallaxerArray = FindObjectsOfType<SpriteParallaxer>();
        foreach(SpriteParallaxer Parallaxer in SpriteParallaxerArray)
        {
            Parallaxer.Initiate();
        }

        UpdateZoomExtents();
        // Snaps so the first frame starts on the character instead of lerping in from the scene
        // position.
        TrackPlayer(true);
    }
	
    /// <summary>
    /// Does nothing while a non-character target is followed.
    /// </summary>
    public void ForceToTarget()
    {
        if (TargetCharacter != null)
        {
            TrackPlayer(true);
        }
    }
    
    #endregion

    #region Private Functions
	
    // FixedUpdate is called by Unity
    void FixedUpdate()
    {
        // Position is computed on the physics step and written to the transform in Update, so the
        // two may run at different rates.
        if (TargetCharacter != null)
        {
            TrackPlayer(false);
        }
        else
        {
            UpdateStaticTarget();
        }
    }

    void UpdatePosition()
    {
        // The clamp uses the zoom-adjusted bounds. Shake is added after clamping, so it can move
        // the view past them.
        float ClampedX = Mathf.Clamp(Position.x, minXAndYOverride.x, maxXAndYOverride.x);
        float ClampedY = Mathf.Clamp(Position.y, minXAndYOverride.y, maxXAndYOverride.y);
        transform.position = new Vector3(ClampedX, ClampedY, Position.z) + Shaker.ShakeOffset;
    }

    // Updates zoom and the camera's position by lerping from the current position to the target position
    // Update is called by Unity
    void Update()
    {
        UpdateZoom();

        UpdateDampening();

        UpdatePosition();
    }

    void UpdateDampening()
    {
        if (Dampening != DampeningTarget)
        {
            // Eases the smoothing time at 0.7 per second: going from 0.7 back to the 0.1 default
            // takes about 0.86 seconds.
            Dampening = Mathf.MoveTowards(Dampening, DampeningTarget, Time.deltaTime * 0.7f);
        }
    }

    void UpdateZoom()
    {
        if (Ortho != OrthoTarget)
        {
            // ZoomDuration is the SmoothDamp smoothing time, not an exact duration. The bounds are
            // recomputed on every zoom step.
            Ortho = Mathf.SmoothDamp(Ortho, OrthoTarget, ref OrthoVelocity, ZoomDuration);
            UpdateZoomExtents();
        }
    }

    public void ShakeCamera(float fAmplitude, float fShakeTime)
    {
        Shaker.Shake(fAmplitude, fShakeTime);
    }

    public void ShakeCameraFreezeFrame(float fAmplitude, float fShakeTime)
    {
        Shaker.ShakeFreezeFrame(fAmplitude, fShakeTime);
    }

    /// <summary>
    /// Builds the follow target in three layers: a vertical dead zone, a speed-based horizontal
    /// lead, and a fall or platform offset. Unless snapping, it then smooths the target twice,
    /// first with a lerp and then with SmoothDamp.
    /// </summary>
    public void TrackPlayer(bool snapToTarget)
    {
        // Snap to target immediately over Lazy Y position if snapToTarget = true
        if (snapToTarget)
        {
            // Snapping resets the dead zone to the current height, so no stale grounded height
            // holds the camera back.
            TrackedY = TargetCharacter.Position.y;
            GroundedY = TargetCharacter.Position.y;
        }

        if (TargetCharacter.Grounded)
        {
            // While grounded the tracked height follows the ground height
            GroundedY = TargetCharacter.Position.y;
            TrackedY = GroundedY;
        }
        else
        {
            // You are not grounded, so only follow once the character leaves the lazy zone
            if (TargetCharacter.Position.y > GroundedY + LazyY)
            {
                // With LazyY 0.5 and a character grounded at 2, an airborne height of 2.3 leaves
                // TrackedY at 2, while 2.8 makes it 2.3. Below 1.75 the camera follows with a 0.25
                // lag.
                TrackedY = TargetCharacter.Position.y - LazyY;
            }
            else if (TargetCharacter.Position.y < GroundedY - (LazyY * 0.5f))
            {
                TrackedY = TargetCharacter.Position.y + (LazyY * 0.5f);
            }
        }


        float currentGsp = TargetCharacter.Gsp * TargetCharacter.CamXSpeedMultiplier;
        // The lead tracks ground speed times the character's camera multiplier and changes by at
        // most 2 units per second, so direction changes do not jerk the view.
        XSpeedOffset = Mathf.MoveTowards(XSpeedOffset, currentGsp, Time.deltaTime * 2.0f);
        float targetX = TargetCharacter.Position.x + XOffset + XSpeedOffset;
		float terminals = TargetCharacter.TerminalVelocity + 0.5f;
        float additionalYoff = 0.0f;

        if (!TargetCharacter.IsDead)
        {
            if (TargetCharacter.ConnectedPlatform == null)
            {
                if (TargetCharacter.Velocity.y < terminals)
                {
                    // When vertical velocity is below TerminalVelocity + 0.5, the camera shifts by
                    // the difference times 1.15: at exactly TerminalVelocity that is -0.5 × 1.15 =
                    // -0.575. The clamp keeps this offset from ever raising the camera.
                    additionalYoff = ((TargetCharacter.Velocity.y - terminals) * 1.15f);
                    additionalYoff = Mathf.Clamp(additionalYoff, -100, 0);
                }
            }
            else
            {
                // On a moving platform, the offset leads along the platform's vertical velocity,
                // weighted 7.5 upward and 50 downward.
                additionalYoff = TargetCharacter.ConnectedPlatform.FullVelocity.y;
                if (additionalYoff > 0)
                {
                    additionalYoff *= 7.50f;
                }
                else
                {
                    additionalYoff *= 50.0f;
                }
            }
        }

        float targetY = TrackedY + YOffset + additionalYoff;

        if (!snapToTarget)
        {
            FollowX = Mathf.Lerp(FollowX, targetX, xSmooth * Time.deltaTime);
            
            //alter the Y smooth factor based on y velocity to smooth high jumps better.
            float thisYSmooth = Mathf.Abs(TargetCharacter.Velocity.y) * 1.0f;
            // The vertical lerp speeds up with vertical speed, so fast jumps and falls lag less.
            FollowY = Mathf.Lerp(FollowY, targetY, (ySmooth + thisYSmooth) * Time.deltaTime);
        }
        else
        {
            FollowX = targetX;
            FollowY = targetY;
        }

        // Set new target position for the camera
        Vector3 newCamPosition = new Vector3(FollowX, FollowY, Position.z);

        // Update Position of camera
        if (!snapToTarget)
        {
            // The velocity field is shared with UpdateStaticTarget, so switching between character
            // and static targets keeps the current motion.
            Position = Vector3.SmoothDamp(Position, newCamPosition, ref velocity, Dampening);
        }
        else
        {
            // Snapping also writes the transform immediately instead of waiting for Update.
            Position = newCamPosition;
            UpdatePosition();
            // After a snapToTarget you always want the player to start fully in the playspace
            // this happens when you swap between characters and similar...
        }

    }
    Vector3 velocity = Vector3.zero;

    void UpdateZoomExtents()
    {
        // Zooming in (a smaller ortho size) widens the bounds, and zooming out narrows them. A
        // default of 1.0 at 0.6 gives 0.4, moving the bounds out by 0.72 horizontally and 0.44
        // vertically.
        float zoomDif = OrthoDefault - Ortho;
        float moveScaleX = zoomDif * 1.8f;
        float moveScaleY = zoomDif * 1.1f;
        
        Vector2 additionalMinMaxValues = new Vector2(moveScaleX, moveScaleY);


        minXAndYOverride = minXAndY - additionalMinMaxValues;
        maxXAndYOverride = maxXAndY + additionalMinMaxValues;

    }

    /// <summary>
    /// Follows FollowTarget's position directly, with no dead zone or lead. FollowX and FollowY are
    /// left untouched, so a later character track lerps from their old values.
    /// </summary>
    void UpdateStaticTarget()
    {
        // Set new target position for the camera
        Vector3 newCamPosition = new Vector3(FollowTarget.transform.position.x, FollowTarget.transform.position.y, Position.z);

        // Update Position of camera
        Position = Vector3.SmoothDamp(Position, newCamPosition, ref velocity, Dampening);
    }


    /// <summary>
    /// Always clears the tracked character first. A null object leaves FollowTarget unchanged, so
    /// the camera keeps statically following the previous transform.
    /// </summary>
    public void SetCameraTarget(GameObject thisObject)
    {
        TargetCharacter = null;

        if (thisObject)
        {
            FollowTarget = thisObject.transform;

            // Player-tagged targets get full character tracking with a snap, and the dampening
            // eases back to the default rather than jumping.
            if (thisObject.tag == "Player")
            {
                TargetCharacter = thisObject.GetComponent<Character>();
                TrackPlayer(true);
                DampeningTarget = DampeningDefault;
            }
            else
            {
                // Other targets get a slow 0.7-second smoothing applied at once.
                DampeningTarget = 0.7f;
                Dampening = DampeningTarget;
            }
        }
    }

    /// <summary>
    /// Unlike SetCameraTarget, this does not snap, so the camera eases back to the character.
    /// </summary>
    public void RevertCameraTargetToPlayer(GameObject thisObject)
    {
        FollowTarget = thisObject.transform;
        TargetCharacter = thisObject.GetComponent<Character>();
        DampeningTarget = DampeningDefault;
    }

    public void RevertCameraTargetToWolf()
    {
        // Uses whichever object carries the Player tag when the method is called.
        FollowTarget = GameObject.FindWithTag("Player").transform;
        TargetCharacter = FollowTarget.GetComponent<Character>();
        DampeningTarget = DampeningDefault;
    }

    public void RevertCameraTargetToPlayerWithDampening(GameObject thisObject, float dampening)
    {
        FollowTarget = thisObject.transform;
        TargetCharacter = thisObject.GetComponent<Character>();
        // Starts at the given smoothing time, which UpdateDampening then eases back to the
        // default.
        Dampening = dampening;
        DampeningTarget = DampeningDefault;
    }

    #region Events

    /// <summary>
    /// Each boundary event replaces the stage bounds and recomputes the zoom-adjusted bounds; the
    /// new clamp applies on the next Update.
    /// </summary>
    public void SetNewBoundary_BloodGrounds_Surface()
    {
        maxXAndY = new Vector2(222.2f, 0.2f);
        minXAndY = new Vector2(0.5f, -0.33f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_SoulVroll()
    {
        maxXAndY = new Vector2(9.38f, 1000.0f);
        minXAndY = new Vector2(2.22f, 0.925f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_BloodGrounds_Underground()
    {
        maxXAndY = new Vector2(222.2f, 0.2f);
        minXAndY = new Vector2(0.5f, -4.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_Highlands_End()
    {
        maxXAndY = new Vector2(123.4f, 1.9f);
        minXAndY = new Vector2(122.0f, -5.34f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_BansheeQueen()
    {
        maxXAndY = new Vector2(7.22f, 2000.0f);
        minXAndY = new Vector2( 0.28f, -2.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_MotherBeholder()
    {
        maxXAndY = new Vector2(166.6f, 10.5f);
        minXAndY = new Vector2(158.15f, -2.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_Werebeast()
    {
        maxXAndY = new Vector2(-3.58f, 45.4f);
        minXAndY = new Vector2(-4.3f, -2.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_ThornBeast()
    {
        maxXAndY = new Vector2(222.1f, 0.2f);
        minXAndY = new Vector2(220.65f, -4.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_GreatHall_AfterEntrance()
    {
        maxXAndY = new Vector2(18.0f, 18.42f);
        minXAndY = new Vector2(-0.711f, 0.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_GreatHall_Roof()
    {
        maxXAndY = new Vector2(6.9f, 18.23f);
        minXAndY = new Vector2(-1.0f, 0.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_IceBeast()
    {
        maxXAndY = new Vector2(148.0f, 1000.0f);
        minXAndY = new Vector2(144.1875f, -10.0f);
        UpdateZoomExtents();
    }
    public void SetNewBoundary_Castlebridge_End()
    {
        maxXAndY = new Vector2(106.23f, 2000.0f);
        minXAndY = new Vector2(92.4f, -0.93f);
        UpdateZoomExtents();
    }
    
    /// <summary>
    /// Only sets the goal; UpdateZoom moves toward it each frame, using duration as the smoothing
    /// time.
    /// </summary>
    public void SetZoomTarget(float newZoom, float duration)
    {
        OrthoTarget = newZoom;

        ZoomDuration = duration;
    }

    public void RevertToDefaultZoom(float duration)
    {
        OrthoTarget = OrthoDefault;

        ZoomDuration = duration;
    }

    // Set the camera's target to a fake location (where the cam wants to go, overriding the player movement )
    public void SetLookTarget(Vector2 pos, float dampening)
    {

        // A new GameObject is untagged, so SetCameraTarget takes the static-target path; the given
        // dampening then replaces its 0.7.
        CamLookTargetObj.transform.position = pos;
        SetCameraTarget(CamLookTargetObj);
        Dampening = dampening;
        DampeningTarget = dampening;
    }

    // stores the current follow target, so you can look back to that position.
    public void RememberLookTarget()
    {
        // Only stores the object; nothing here switches back to it.
        RememberedLookTarget = FollowTarget.gameObject;
    }

    public void SoulVrollEvent_0 ()
    {
        // Jumps straight to the target, starts zoomed in at 0.45 and then eases out to 0.6.
        // Setting Ortho directly skips the extents update until UpdateZoom runs on the next frame.
        FollowX = FollowTarget.transform.position.x;
        FollowY = FollowTarget.transform.position.y;
        Position = new Vector3(FollowX, FollowY, Position.z);
        Ortho = 0.45f;
        OrthoTarget = 0.6f;

        SetZoomTarget( 0.6f, 1.5f );
    }

    public void SoulVrollEvent_1( GameObject target )
    {
        SetCameraTarget( target );

        // Eases the zoom back to the stage default.
        SetZoomTarget(OrthoDefault, 0.7f);
    }

    public void EndingEvent_0(GameObject target)
    {
        SetCameraTarget(target);
        // Places the camera on the new target at once. For a Player target SetCameraTarget has
        // already snapped; for other targets this skips the slow 0.7 approach.
        FollowX = FollowTarget.transform.position.x;
        FollowY = FollowTarget.transform.position.y;
        Position = new Vector3(FollowX, FollowY, Position.z);
    }

    #endregion
    #endregion
}
