/*
 * Flies the SoulVroll boss in arcs between three fixed points. Each RunAction picks the next
 * destination by alternating right and left. After a random number of moves it goes to the middle
 * instead, and from the middle it picks left or right at random. RoutineFly eases x over the whole
 * flight, while y moves to a midway height in the first half and to the destination height in the
 * second. It flips facing at the halfway point and reports arrival through MoveFinished.
 * LocationId, MoveCount and MoveCountLimit persist between runs and carry this cycle.
 */
using UnityEngine;
using System.Collections;

public class SoulVrollFlyAL : ActionLogic {
	
	#region Constants
	private const string ROUTINE_FLY = "RoutineFly";

    /// <summary>
    /// INITIAL only marks the state before the first flight; it is never chosen as a destination.
    /// </summary>
    private enum LocationIdType { RIGHT, LEFT, MIDDLE, INITIAL };
	#endregion
	
	#region Properties
	private SoulVroll SoulVroll { get; set; }

    private LocationIdType LocationId { get; set; }

    private Vector2 StartPoint { get; set; }

    private Vector2 Destination { get; set; }

    /// <summary>
    /// MidwayY is the height the arc passes through at its halfway point.
    /// </summary>
    private float MidwayY { get; set; }

    private float MoveDuration { get; set; }

    private int MoveCount { get; set; }

    private int MoveCountLimit { get; set; }
	#endregion
	
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SoulVrollFlyAL"/> class.
	/// </summary>
	public SoulVrollFlyAL() {
		
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// Initiate this instance.
	/// </summary>
	public override void Initiate(Character parent) {

        // Set before base.Initiate so the first RunAction takes the INITIAL branch and flies
        // right.
        LocationId = LocationIdType.INITIAL;
        SetMoveCountLimit();

		base.Initiate(parent);

		SoulVroll = Parent.GetComponent<SoulVroll>();
	}

	/// <summary>
	/// Runs the action.
	/// </summary>
	public override void RunAction() {
        if (!Parent.IsDead) {
            base.RunAction ();

		    Parent.SetState(new SoulVrollCS());

            StartPoint = SoulVroll.Position;


            // Example with a limit of 3: runs one and two make side moves (counts 1 and 2), run
            // three reaches 3, resets the count and flies to the middle.
            MoveCount++;

            if (MoveCount < MoveCountLimit) {

            
                switch (LocationId) {
                    case LocationIdType.INITIAL:
                        LocationId = LocationIdType.RIGHT;
                        Destination = GetLocationCoordinates(LocationId);
                        // The first flight from the starting position takes 1.5 s instead of 2.5 s
                        // and arcs only to 1.068.
                        MidwayY = 1.068f;
                        MoveDuration = 1.5f;
                        break;
                    case LocationIdType.RIGHT:
                        LocationId = LocationIdType.LEFT;
                        Destination = GetLocationCoordinates(LocationId);
                        MidwayY = 1.45f;
                        MoveDuration = 2.5f;
                        break;
                    case LocationIdType.LEFT:
                        LocationId = LocationIdType.RIGHT;
                        Destination = GetLocationCoordinates(LocationId);
                        MidwayY = 1.45f;
                        MoveDuration = 2.5f;
                        break;
                    case LocationIdType.MIDDLE:
                        // Random.value lies between 0 and 1, so each side gets about even odds.
                        float random = Random.value;
                        if (random < 0.5f) {
                            LocationId = LocationIdType.LEFT;
                            Destination = GetLocationCoordinates(LocationId);
                        } else {
                            LocationId = LocationIdType.RIGHT;
                            Destination = GetLocationCoordinates(LocationId);
                        }

                        MidwayY = 1.068f;
                        MoveDuration = 2.5f;
                        break;
                }
            } 
            // Move to the middle.
            else {
                MoveCount = 0;
                SetMoveCountLimit();

                LocationId = LocationIdType.MIDDLE;
                Destination = GetLocationCoordinates(LocationId);
                // The middle point sits at y 1.45 but the midway height is 0.668, so this flight
                // dips before rising to it.
                MidwayY = 0.668f;
                MoveDuration = 2.5f;
            }

            SoulVroll.StartFlightTrail();


		    StartCoroutine(ROUTINE_FLY);
        }
	}

    private void SetMoveCountLimit() {
        // The int overload of Random.Range excludes its upper bound, so the limit is 3 or 4.
        MoveCountLimit = Random.Range(3, 5);
    }

    private Vector2 GetLocationCoordinates(LocationIdType locationId) {
        switch (LocationId) {
            case LocationIdType.RIGHT:
                // Both side points share y 0.868 and are 2.8 apart on x; the middle point sits
                // halfway between them at 5.7325.
                return new Vector2(7.1325f, 0.868f);
            case LocationIdType.LEFT:
                return new Vector2(4.3325f, 0.868f);
            case LocationIdType.MIDDLE:
                return new Vector2(5.7325f, 1.45f);
            default:
                return Vector2.zero;
        }
    }

    private IEnumerator RoutineFly() {
		float timer = 0;
        float timerY = 0;

		float startY = StartPoint.y;
        float endY = MidwayY;

		bool crossedHalfway = false;

		while (timer < 1f) {

            // timer is normalised progress from 0 to 1. For example, with MoveDuration 2.5 at 60
            // fps it grows about 0.0067 per frame and finishes after 2.5 s.
            timer += (Time.deltaTime / MoveDuration);
            timer = Mathf.Clamp(timer, 0, 1.0f);


            // timerY runs from 0 to 1 in each half, so y gets two separate eased segments while x
            // uses one.
            if (timer < 0.5f) {
                timerY = timer * 2f;
                startY = StartPoint.y;
                endY = MidwayY;
            } else {

                // crossedHalfway makes the y endpoint swap and the facing change happen once, on
                // the first frame past half.
                if (!crossedHalfway) {
                    crossedHalfway = true;

                    // Set the Y positions.
                    startY = MidwayY;
                    endY = Destination.y;

					// Set whether to face left or right.
					if (LocationId == LocationIdType.RIGHT) {
						// The right point has the largest x, so facing -1 on the way there points
						// back toward the other two points.
						Parent.ForceDir(-1);
					}
					else if (LocationId == LocationIdType.LEFT) {
						Parent.ForceDir(1);
					}
                }

                timerY = (timer - 0.5f) * 2f;
            }


			float progressX = Calculations.GetEaseValue(0.0f, 1.0f, timer, 1.0f, EaseType.EaseInOutSine);
            float progressY = Calculations.GetEaseValue(0.0f, 1.0f, timerY, 1.0f, EaseType.EaseInOutSine);

			// Move towards the destination.
			float xPos = Mathf.Lerp(StartPoint.x, Destination.x, progressX);
			float yPos = Mathf.Lerp(startY, endY, progressY);

			SoulVroll.Position = new Vector2(xPos, yPos);
	
			yield return null;
		}

        // MoveFinished receives 1 when the boss arrived at the middle and 0 for either side.
        int moveFinishType = 0;
        if (LocationId == LocationIdType.MIDDLE) {
            moveFinishType = 1;
        }
	
		SoulVroll.MoveFinished(moveFinishType);
	}

	/// <summary>
	/// Cancels the action.
	/// </summary>
	public override void CancelAction() {
		if (IsActive) {
            base.CancelAction ();

            // Stops the trail that RunAction started, since the flight that owned it is being
            // abandoned.
            SoulVroll.StopTrail();

			StopCoroutine (ROUTINE_FLY);
		}
	}
	#endregion
	
}
