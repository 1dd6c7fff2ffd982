/*
 * Keeps the banshee at a set sideways distance from the player. Initiate builds eight fixed x
 * positions. RunAction starts a per-frame watch that faces the player and, once the player is
 * within 1.5 units, starts a flight to the node whose distance from the player is nearest 3 units.
 * Each routine ends by cancelling this action and asking BansheeQueen to choose the next one.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BansheeFlyAL : ActionLogic
{
    private const string ROUTINE_CHECK_PLAYER_DISTANCE = "RoutineCheckPlayerDistance";
    private const string ROUTINE_FLY = "RoutineFly";
    private const float TooClose = 1.5f;
    /// <summary>
    /// Twice TooClose, so 3 units: the gap the flight tries to leave between banshee and player.
    /// </summary>
    private const float ComfortableDistance = TooClose * 2;

    private BansheeQueen BansheeQueen { get; set; }

    private List<float> Nodes { get; set; }

    private float DistanceToPlayerX { get; set; }
	



    public override void Initiate(Character parent)
    {
        base.Initiate(parent);
        BansheeQueen = parent.GetComponent<BansheeQueen>();

        Nodes = new List<float>();
        int totalNodes = 8;
        float xOffset = 3.75f;
        for(int i = 0; i < totalNodes; i++)
        {
            // Each node is the spaced value for index i shifted right by 3.75, so the list is the
            // same for every fight.
            Nodes.Add(Calculations.GetSpacedPosition(i, totalNodes, 0.85f) + xOffset);
        }
    }




    public override void RunAction()
    {
        if (!Parent.IsDead)
        {
            base.RunAction();
		    Parent.SetState(new BansheeFlyCS());
            StartCoroutine(ROUTINE_CHECK_PLAYER_DISTANCE);
        }
    }




    public override void CancelAction()
    {
        if (IsActive)
        {
            StopCoroutine(ROUTINE_CHECK_PLAYER_DISTANCE);
            StopCoroutine(ROUTINE_FLY);
            // Zeroes input so a flight cut short does not leave the banshee still moving.
            Parent.ReceiveXInput(0);
            base.CancelAction();
        }
    }


    private IEnumerator RoutineCheckPlayerDistance()
    {
        float counter = 0;
        bool checking = true;



        while (checking)
        {
            DistanceToPlayerX = Mathf.Abs(Parent.Position.x - BansheeQueen.Player.Position.x);
            BansheeQueen.FacePlayer();
            if(DistanceToPlayerX < TooClose)
            {
                StartCoroutine(ROUTINE_FLY);
                StopCoroutine(ROUTINE_CHECK_PLAYER_DISTANCE);
            }
            



            counter += Time.deltaTime;
            // After about 1.7 seconds without the player coming close, the banshee gives up and
            // picks another action.
            if(counter >= 1.7f)
            {
                CancelAction();
                BansheeQueen.ChooseNewAction();
            }

            yield return null;
        }
    }




    public float FindFurthestNode()
    {
        float value = 0;
        float smallestDiff = float.PositiveInfinity;
        foreach(var pos in Nodes)
        {
            float distX = Mathf.Abs(BansheeQueen.Player.Position.x - pos);
            float idealDiff = Mathf.Abs(distX - ComfortableDistance);
            // Strict less-than keeps the first node on ties. For example, with the player at x 5
            // and nodes at 2 and 9, the distances are 3 and 4 and the differences are 0 and 1, so
            // 2 is returned.
            if(idealDiff < smallestDiff)
            {
                smallestDiff = idealDiff;
                value = pos;
            }
        }

        return value;
    }




    private IEnumerator RoutineFly()
    {
        bool closeEnoughToDestination = false;
        float destination = FindFurthestNode();


        while (!closeEnoughToDestination)
        {
            if(Parent.Position.x < destination)
            {
                Parent.ReceiveXInput(1);
            }
            else
            {
                Parent.ReceiveXInput(-1);
            }


            BansheeQueen.FacePlayer();
            
            float distToDestination = Mathf.Abs(Parent.Position.x - destination);
            // A 0.2 tolerance ends the loop instead of waiting for an exact match.
            if(distToDestination < 0.2f)
            {
                closeEnoughToDestination = true;
            }


            yield return null;
        }

        CancelAction();
        BansheeQueen.ChooseNewAction();
    }
}
