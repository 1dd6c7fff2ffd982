/*
 * Yes/no prompt that turns off stage inputs while it is open.
 */
using UnityEngine;

public class MenuEnterStage : MenuYesNo
{
    public override MenuType MenuType { get { return MenuType.ENTER_STAGE; } }

    public override void CreateMenu()
    {
        Stage.InputsActive = false;
        base.CreateMenu();
    }

    public override void ClearMenu()
    {
        // Inputs are restored only if the menu was active, so clearing an inactive menu leaves
        // them unchanged.
        if (IsActive == true)
        {
            Stage.InputsActive = true;
        }

        base.ClearMenu();
    }
}
