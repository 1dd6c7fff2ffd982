using UnityEngine;

public class CharacterStats : MonoBehaviour
{
	[HideInInspector]
	public float GspMultiplier = 1f;

	public int HP { get; set; }
	public virtual int HPMax
	{
		get
		{
			return 0;
		}
	}
	public int MP { get; set; }
	public virtual int MPMax
	{
		get
		{
			return 0;
		}
	}
	public float Gsp { get; set; }
	public virtual float GspMax
	{
		get
		{
			return 0;
		}
	}
	public virtual float Frc
	{
		get
		{
			return 0;
		}
	}
	public virtual float Acc
	{
		get
		{
			return 0;
		}
	}
	public virtual float Dec
	{
		get
		{
			return 0;
		}
	}
	public virtual float Grav
	{
		get
		{
			return 10;
		}
	}
	public virtual float Air
	{
		get
		{
			return 0;
		}
	}
	public virtual float JumpForce
	{
		get
		{
			return 0;
		}
	}
	public virtual float TerminalVelocity
	{
		get
		{
			return -3.7f;
		}
	}

	//COLLISION STATS
	// De opvangbak contains alle collisiestats

	//PERCEPTION
	// CollisionWidth is half of the collisionbox as a whole.
	public virtual float CollisionWidth
	{
		get
		{
			return 0;
		}
	}
	// CollisionUpper returns the Y position of the upper collisionbox
	public virtual float CollisionUpper
	{
		get
		{
			return 0.1f;
		}
	}
	// CollisionLower returns the Y position of the lower collisionbox
	public virtual float CollisionLower
	{
		get
		{
			return 0;
		}
	}
	// CollisionWidthExtra is the extra collidebox used for checking wall blockades.
	public virtual float CollisionWidthExtra
	{
		get
		{
			return 0.075f;
		}
	}

	// CameraSpeedMultiplier can be used to increase the default speed of the camera catching up with the character; the result of HowFarAheadIsTarget.
	public virtual float CamXSpeedMultiplier
	{
		get
		{
			return 0f;
		}
	}

	// Sommige Characters zullen gewoon het scherm niet veranderen.
	public virtual bool UsesCollisions
	{
		get
		{
			return true;
		}
	}

	// Sommige characters bewegen door middel van animatieplaneringen. We zzetten de normale gravity uit bijvoorbeeld. 
	public virtual bool UsesPhysicsMovement
	{
		get
		{
			return true;
		}
	}

	public virtual float MeleeDamageMultiplier
	{
		get
		{
			return 1f;
		}
	}

	public virtual float FireDamageMultiplier
	{
		get
		{
			return 1;
		}
	}

	public virtual float IceDamageMultiplier
	{
		get
		{
			return 1;
		}
	}

	public virtual float MagicDamageMultiplier
	{
		get
		{
			return 1;
		}
	}

	// Monsters can receive a boost/malus to their damage output from llevel configurations
	public float MeleeDamageMultiplierOverride { get; set; }
	public float FireDamageMultiplierOverride { get; set; }
	public float IceDamageMultiplierOverride { get; set; }
	public float MagicDamageMultiplierOverride { get; set; }


	public virtual bool CanTriggerTraps
	{
		get
		{
			return true;
		}
	}

	public virtual ImpactType ImpactType
	{
		get
		{
			return ImpactType.FLESH;
		}
	}

	protected virtual float BounceXDegradation
	{
		get
		{
			return 1f;
		}
	}

	protected virtual float BounceYDegradation
	{
		get
		{
			return 1;
		}
	}
}
