using UnityEngine;

//The icy kin of the Thorn Beast: instead of rolling up it whirls around, spraying its projectiles.

public class IceBeast : ThornBeast
{
    public override bool IsIceBeast
    {
        get { return true; }
    }

    protected override void SetupRollUpAL()
    {
        RollUpAL = gameObject.AddComponent<IceBeastWhirlWindAL>();
    }
}
