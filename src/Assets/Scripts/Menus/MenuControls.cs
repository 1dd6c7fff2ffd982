/*
 * Shows Keyboard, Gamepad and Back options that open the matching menus, and keeps Gamepad enabled
 * only while a joystick is connected. Once the options are built, the connection state is cached
 * and applied. A coroutine then checks it every frame while the menu is active and reapplies it
 * whenever it changes and the UI is not busy.
 */
using System.Collections;
using UnityEngine;

public class MenuControls : MenuLayout
{
    public override MenuType MenuType { get { return MenuType.CONTROLS; } }

    private InputManager InputManager { get; set; }
    private bool JoystickConnected { get; set; }

    public override void CreateMenu()
    {
        base.CreateMenu();

        InputManager = Stage.InputManager;
        Vector2 menuOffsetPos = new Vector2(0.0f, 50.0f);

        if (Stage.SceneType == SceneType.TITLE)
        {
            // On the title scene the options start at a y offset of 10 instead of 50.
            menuOffsetPos = new Vector2(0.0f, 10.0f);
        }

        // Keyboard
        CreateMenuOption(
            "Keyboard", MenuPanel.transform, menuOffsetPos, AnchorMiddle, UISystem.CreateKeyboardMenu);
        menuOffsetPos += MenuOptionSpacing;

        // Gamepad
        CreateMenuOption(
            "Gamepad", MenuPanel.transform, menuOffsetPos, AnchorMiddle, UISystem.CreateGamepadMenu);
        menuOffsetPos += MenuOptionSpacing;

        CreateMenuOption("Back", MenuPanel.transform, menuOffsetPos, AnchorMiddle, UISystem.CreateOptionsMenu);
 
        JoystickConnected = InputManager.JoystickConnected;
        UpdateGamepadState();

        StartCoroutine(RoutineUpdateGamepadConnection());
    }

    private IEnumerator RoutineUpdateGamepadConnection()
    {
        while (IsActive == true)
        {
            // While the UI is busy, the cached flag is left unchanged, so the change is picked up
            // on a later frame.
            if (InputManager.JoystickConnected != JoystickConnected &&
                UISystem.MenuBusy == false)
            {
                JoystickConnected = InputManager.JoystickConnected;
                UpdateGamepadState();
            }

            yield return null;
        }
    }

    private void UpdateGamepadState()
    {
        // Gamepad is the second option created, so its index is 1.
        const int index = 1;
        MenuOption option = MenuOptions[index];

        if (JoystickConnected == true)
        {
            option.Enable();
        }
        else
        {
            // If the highlight is on Gamepad when it is disabled, it first moves forward one item,
            // onto Back.
            if (UISystem.MenuItemCurrent == index)
            {
                UISystem.MoveThroughMenu(1, false);
            }

            option.Disable();
        }
    }
}
