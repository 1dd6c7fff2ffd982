/*
 * A scripted chase figure that moves along a chain of node objects instead of physics or
 * collisions. Each chase loads its nodes from named children of the GREAT WOLF scene object.
 * UpdateFixed then pushes the figure rightward at a speed that ramps toward a limit plus a bonus
 * for distance from the player, while its height eases toward the line between the current and
 * next node. Passing the last node's x ends the chase, and the figure vanishes 1.6 seconds later.
 * RunEnd instead snaps it to a target point and stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TheGreatWolf : Enemy
{
	private const float ChaseSpeedYLimit = 2.00F;
	
	private ParticleSystem TentaclePTFX { get; set; }
	private ParticleSystem WolfPTFX { get; set; }
	
	private GameObject GreatWolfNodeHolder { get; set; }
	
	private List<GameObject> MovementNodes { get; set; }
	private bool Chasing { get; set; }
	private int NodeCurrent { get; set; }
	
	private float ChaseSpeedX { get; set; }
	private float ChaseSpeedXLimit { get; set; }
	/// <summary>
	/// This is a field rather than a property because SmoothDamp takes it by ref to carry the
	/// vertical velocity between steps.
	/// </summary>
	private float MoveYVelocity;
	
	/// <summary>
	/// Chase speed changes toward its target at this many units per second.
	/// </summary>
	public override float Air { get { return 3.00F; } }
	public override bool UsesCollisions { get { return false; } }
	public override bool UsesPhysicsMovement { get { return false; } }
	
	public override void Initiate()
	{
		base.Initiate();
		
		Appear();
		
		WolfPTFX = CharacterTrans.transform.Find("Wolf PTFX").GetComponent<ParticleSystem>();
		TentaclePTFX = CharacterTrans.transform.Find("Tentacle PTFX").GetComponent<ParticleSystem>();
		
		GreatWolfNodeHolder = GameObject.Find("GREAT WOLF");
		
		SetState(new NPCCS());
		
		ForceDir(1);
	}
	
    protected override void SetupActions() { }
    protected override void InitiateActions() { }
    protected override void InitiateAI() { }
	
	public void StartFirstChase()
	{
		// The first chase uses nodes "Run 0 Node 0" through "Run 0 Node 11".
		InitiateNodesForChase(0, 12);
		StartChase();
	}
	
	public void StartSecondChase()
	{
		InitiateNodesForChase(1, 16);
		// The second chase starts from rest at its first node and begins moving after a
		// 0.25-second delay.
		ChaseSpeedX = 0.00F;
		
		Position = MovementNodes[NodeCurrent].transform.position;
		
		GetComponent<AudioSource>().Play();
		
		Appear();
		
		StartCoroutine(RoutineSecondChaseDelay());
	}
	
	private void Appear()
	{
		CharacterAnimation.SpriteFX.IsVisible = true;
		CharacterAnimation.SpriteFX.FadeIn(0.45F);
	}
	
	private IEnumerator RoutineSecondChaseDelay()
	{
		yield return new WaitForSeconds(0.25F);
		StartChase();
	}
	
	
	private void InitiateNodesForChase(int chase, int numberOfNodes)
	{
		NodeCurrent = 0;
		MovementNodes = new List<GameObject>();
		for (int i = 0; i < numberOfNodes; i++)
		{
			// For example, chase 1 with i = 3 looks for the child "Run 1 Node 3"; every name must
			// exist or the lookup fails.
			string ChildName = "Run " + chase + " Node " + i;
			MovementNodes.Add(GreatWolfNodeHolder.transform.Find(ChildName).gameObject);
		}
	}
	
	private void StartChase()
	{
		WolfPTFX.Play();
		ChaseSpeedXLimit = 1.600F;
		Chasing = true;
	}
	
	public override void UpdateFixed()
	{
		if (Chasing == true)
		{
			GameObject CurrentNode = MovementNodes[NodeCurrent];
			GameObject NextNode = MovementNodes[NodeCurrent + 1];
			
			float chaseDistance = Mathf.Abs(Player.Position.x - Position.x);
			// The distance bonus is 0.45 per unit, capped at 2.5. For example, a player 4 units
			// away gives 1.8, so the target speed is 1.6 + 1.8 = 3.4; at 10 units away the cap
			// gives 4.1.
			float chaseDistanceMod = Mathf.Clamp(chaseDistance * 0.45F, 0.00F, 2.50F);
			ChaseSpeedX = Mathf.MoveTowards(ChaseSpeedX, ChaseSpeedXLimit + chaseDistanceMod, Time.deltaTime * Air);
			
			float Length = NextNode.transform.position.x - CurrentNode.transform.position.x;
			
			float Progress = Position.x - CurrentNode.transform.position.x;
			
			// For example, with nodes at x 0 and 4 and the figure at x 1, Percent is 0.25.
			// Mathf.Lerp clamps values outside 0 to 1 to the node heights.
			float Percent = Progress / Length; 
			
			float TargetY = Mathf.Lerp(CurrentNode.transform.position.y, NextNode.transform.position.y, Percent);
			
			float SmoothedY = Position.y;
			SmoothedY = Mathf.SmoothDamp(SmoothedY, TargetY, ref MoveYVelocity, 0.30F);
			
			Position = new Vector2(Position.x, SmoothedY);
			
			
			// Advancing stops when the current node is the last one, because NextNode would then
			// run past the list. With 12 nodes, the chase ends when NodeCurrent reaches 11.
			if (Position.x > NextNode.transform.position.x)
			{
				NodeCurrent++;
				if (NodeCurrent == MovementNodes.Count - 1) 
				{
					Chasing = false;

					ReachedEndOfChase();
				}
			}
		}
		else 
		{
			// Outside a chase the figure keeps sliding while it decelerates to zero.
			ChaseSpeedX = Mathf.MoveTowards(ChaseSpeedX, 0.00F, Time.deltaTime * Air);
		}
		
		// Horizontal motion is applied in both branches, so speed set above moves the figure each
		// step.
		Position += Vector2.right * ChaseSpeedX * Time.deltaTime;
		
		base.UpdateFixed();
	}
	
	private void ReachedEndOfChase()
	{
		StartCoroutine(RoutineFadeOut());
	}
	
	
	private IEnumerator RoutineFadeOut()
	{
		yield return new WaitForSeconds(1.60F);
		
		Vanish();
	}
	
	public void RunEnd(GameObject targetPoint)
	{
		Position = targetPoint.transform.position;
		Chasing = false;
		ChaseSpeedX = 0.00F;
		
		WolfPTFX.Stop();
		
		DeactivateColliders();
	}
	
	public void Vanish()
	{
		WolfPTFX.Stop();
		
		GetComponent<AudioSource>().Stop();
		
		CharacterAnimation.SpriteFX.FadeOut(0.8F);
		TentaclePTFX.Stop();
	}
}
