/*
 * Builds a yes/no prompt for restarting at the last checkpoint: option 0 calls the stage's
 * checkpoint restart, and option 1 returns to the pause menu.
 */
using UnityEngine;

public class MenuCheckPointConfirm : MenuYesNo
{
    public override MenuType MenuType { get { return MenuType.CHECKPOINT_CONFIRM; } }

    public override void CreateMenu()
    {
        base.CreateMenu();

        QuestionText.Text.text =
            "Restart from the last Checkpoint?";

        MenuOptions[0].CallFunction = Stage.Option_LastCheckpoint;
        MenuOptions[1].CallFunction = UISystem.CreatePauseMenu;

        UISystem.MoveThroughMenu(-1, false);
    }
}
