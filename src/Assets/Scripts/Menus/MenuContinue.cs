/*
 * Lists three save slots for continuing a game, labelling each one by whether the game saver has
 * data in it.
 */
using UnityEngine;

public class MenuContinue : MenuSaveSlots
{
    public override MenuType MenuType { get { return MenuType.CONTINUE; } }

    public override void CreateMenu()
    {
        base.CreateMenu();

        for (int i = 0; i < 3; ++i)
        {
            if (Stage.GameSaver.SaveSlotExists(i) == true)
            {
                MenuOptions[i].Text.text = "Save " + (i + 1);
            }
            else
            {
                MenuOptions[i].Text.text = "Empty";
                // Empty slots are disabled but still get the callback and id below, so every
                // option keeps the id of its own slot.
                MenuOptions[i].Disable();
            }

            MenuOptions[i].CallFunctionInt = Stage.OpenSaveSlot;
            // Option i passes i to OpenSaveSlot, so the second option, labelled "Save 2", opens
            // slot 1.
            MenuOptions[i].IntCallId = i;
        }

        AddBackButton(1.5f);
    }
}
