/*
 * Moves a spawned mana orb toward the player's center and gives its mana to the player when it
 * gets close. Initiate must be called first, because Update reads the player and sound player it
 * stores.
 */
using UnityEngine;

public class ManaOrb : MonoBehaviour
{
	public const int ManaOrbLargeValue = 10;
	private const float PlayerMiddleOffset = 0.23f;
	private const float VelocityMax = 7f;
	private const float Acc = 2f;
	private int ManaValue { get; set; }
	private PlayableCharacter Player { get; set; }
	private SoundPlayer SoundPlayer { get; set; }

    private float VelocityX { get; set; }
    private float VelocityY { get; set; }
    private float ExtraSpeed { get; set; }
    private bool IsLarge { get; set; }
    private float CollectionCD { get; set; }

    public void Initiate(int manaValue, Vector2 spawnPos, PlayableCharacter player, SoundPlayer soundPlayer)
    {
        ManaValue = manaValue;
        transform.position = spawnPos;
        Player = player;
        SoundPlayer = soundPlayer;
        // The orb starts moving away from the player, since VelocityX is flipped when the player
        // is to the right.
        VelocityX = Random.Range(1.5f, 2.45f);
        VelocityY = Random.Range(-0.45f, 2f);
		var scaleValue = 0.65f;
        CollectionCD = 0.4f;

        // Orbs worth 10 or more use full scale; smaller ones use 0.65.
        if (ManaValue >= ManaOrbLargeValue)
        {
            IsLarge = true;
			scaleValue = 1f;
        }

		transform.localScale = new Vector3(scaleValue, scaleValue, 1f);

        if (Player.Position.x > spawnPos.x)
        {
            VelocityX *= -1;
        }
    }

	void Update()
	{
		var playerCenter = Player.Position + Vector2.up * PlayerMiddleOffset;

		if (transform.position.x < playerCenter.x)
		{
			// Each axis speeds toward ±7 in the player's direction at 2 units per second, so the
			// orb swings around the player like a spring.
			VelocityX = Mathf.MoveTowards(VelocityX, VelocityMax, Time.deltaTime * Acc);
		}
		else
		{
			VelocityX = Mathf.MoveTowards(VelocityX, -VelocityMax, Time.deltaTime * Acc);
		}

		if (transform.position.y < playerCenter.y)
		{
			VelocityY = Mathf.MoveTowards(VelocityY, VelocityMax, Time.deltaTime * Acc);
		}
		else
		{
			VelocityY = Mathf.MoveTowards(VelocityY, -VelocityMax, Time.deltaTime * Acc);
		}

		// This pull grows toward 10 over time, so the orb always reaches the player in the end.
		ExtraSpeed = Mathf.MoveTowards(ExtraSpeed, 10f, Time.deltaTime * 1.3f);

		var velocity = new Vector2(VelocityX, VelocityY);
		transform.position += (Vector3)velocity * Time.deltaTime;
		transform.position = Vector2.MoveTowards(transform.position, playerCenter, ExtraSpeed * Time.deltaTime);

		// For the first 0.4 seconds the orb cannot be collected, even if it is touching the
		// player.
		if (CollectionCD > 0f)
		{
			CollectionCD = Mathf.MoveTowards(CollectionCD, 0f, Time.deltaTime);
		}
		else
		{
			var dist = Vector2.Distance(transform.position, playerCenter);

			if (dist < 0.1075f)
			{
				// Values of 4 or less play the small sound and higher values play the large one.
				if (ManaValue <= 4)
				{
					SoundPlayer.PlaySound(SoundIdentifier.ITEM_ManaOrb_Small);
				}
				else
				{
					SoundPlayer.PlaySound(SoundIdentifier.ITEM_ManaOrb_Large);
				}

				Player.AddMP(ManaValue);

				Destroy(gameObject);
			}
		}
	}
}
