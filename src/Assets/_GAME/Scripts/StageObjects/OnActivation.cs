/*
 * Sound-only components: OnActivation's Awake fetches the Stage's SoundPlayer, and each subclass
 * calls base.Awake and then plays one fixed sound. Awake runs once per component, when its object
 * first becomes active or the component is added, so enabling such an object plays its sound a
 * single time. The base class plays nothing itself.
 */
using UnityEngine;

public class BallReleaseOA : OnActivation {
	/// <summary>
	/// base.Awake must come first because it assigns SoundPlayer, which is still null before that
	/// call.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_Ball_Release);
	}
}

public class BloodGullOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_BloodGulls);
	}
}

public class ChestOpenOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_ChestOpen);
	}
}

public class DoorBreakOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		// Shares the small wall-break sound that DestructibleObject uses for Wall_Small.
		SoundPlayer.PlaySound(SoundIdentifier.ENV_WallBreak_Small);
	}
}

public class DoorOA : OnActivation {
    protected override void Awake()
    {
        base.Awake();
        SoundPlayer.PlaySound(SoundIdentifier.ENV_DoorOpen);
    }
}

public class DragonScreamOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Scream);
	}
}

public class DragonTransformationOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Transform);
	}
}

public class EggHatchOA : OnActivation {
    protected override void Awake()
    {
        base.Awake();
        SoundPlayer.PlaySound(SoundIdentifier.E_Egg_Hatch);
    }
}

public class GhostMovesOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.CS_GhostMoves);
	}
}

public class GlassShatterOA : OnActivation {
    protected override void Awake()
    {
        base.Awake();
        SoundPlayer.PlaySound(SoundIdentifier.I_Glass_Break);
    }
}

public class KeyPickupOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_Key);
	}
}

/// <summary>
/// The class every *OA component derives from; it only resolves the SoundPlayer.
/// </summary>
public class OnActivation : MonoBehaviour {
	protected SoundPlayer SoundPlayer { get; set;}

	/// <summary>
	/// An override that skips base.Awake leaves SoundPlayer null.
	/// </summary>
	protected virtual void Awake() {
		// Requires an object tagged "GameController" that carries a Stage component.
		SoundPlayer = GameObject.FindWithTag("GameController").GetComponent<Stage>().SoundPlayer;
	}
}
public class ResurrectedOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.CS_Resurrected);
	}
}

public class RockSmashOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		// Shares the large wall-break sound that DestructibleObject uses for Wall_Large.
		SoundPlayer.PlaySound(SoundIdentifier.ENV_WallBreak_Large);
	}
}

public class SmashOA : OnActivation {
    protected override void Awake()
    {
        base.Awake();
        SoundPlayer.PlaySound(SoundIdentifier.I_Smash_1);
    }
}

public class StoneCollapseOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_Tower_Collapse);
	}
}
public class StoneDoorOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_Stone_Door);
	}
}

public class SwitchOA : OnActivation {
	protected override void Awake() {
		base.Awake();
		SoundPlayer.PlaySound(SoundIdentifier.ENV_Switch);
	}
}

public class WarpOA : OnActivation {
    protected override void Awake()
    {
        base.Awake();
        SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_8);
    }
}
