using UnityEngine;

public class MenuEnterStage : MenuYesNo
{
    public override MenuType MenuType { get { return global::MenuType.ENTER_STAGE; } }

    public override void CreateMenu()
    {
        global::Stage.InputsActive = false;
        base.CreateMenu();
    }

    public override void ClearMenu()
    {
        if (IsActive == true)
        {
            global::Stage.InputsActive = true;
        }

        base.ClearMenu();
    }
}
