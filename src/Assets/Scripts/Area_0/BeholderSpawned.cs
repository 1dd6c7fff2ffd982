/*
 * Sets up a Beholder variant with 15 HP, a 1.8 tracking range and shot times bounded between 4.75
 * and 6.
 */
using UnityEngine;

public class BeholderSpawned : Beholder
{

	public override int HPMax { get { return 15; } }
	public override float PlayerTrackingRange { get { return 1.8f; } }

	protected override float ShotTimeMin { get { return 4.75f; } }
	protected override float ShotTimeMax { get { return 6f; } }
}
