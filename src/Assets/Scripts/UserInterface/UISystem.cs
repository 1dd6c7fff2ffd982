/*
 * Builds each scene's UI and runs its menus. Every Initiate variant gives the system its stage and
 * adds one component per menu layout, keyed by MenuType, and then fades the scene in from black.
 * Update turns the merged axes into one-shot presses and routes enter, back and directions to
 * MenuCurrent. CreateMenu swaps in a layout and resets the selection. A successful select marks
 * the system busy until the next CreateMenu or ClearAllMenus, and other objects such as warps
 * check MenuActive and MenuBusy. TemporaryPlayerInputDisable is set by CreateMenu and is cleared
 * one frame after ClearAllMenus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISystem : MonoBehaviour {

  private const float SceneFadeInDuration = 0.35f;
  private const float BackgroundFadeDuration = 0.1f;
  /// <summary>
  /// These alphas are given to the black backgrounds as AlphaMult: 0.6 for pause and 0.9 for the
  /// control menus.
  /// </summary>
  private const float PauseBackgroundAlpha = 0.6f;
  private const float ControlMenuBackgroundAlpha = 0.9f;
  /// <summary>
  /// An axis counts as pushed only beyond ±0.5.
  /// </summary>
  private const float MenuAxisThreshold = 0.5f;
  private const int HeadingFontSize = 36;

  public UISystem() { }

  // Prefabs
  public GameObject InvisiblePanelObj;
  public GameObject MenuTextObj;
  public GameObject MenuOptionObj;
  public GameObject MenuArrowObj;
  public GameObject GamepadLabelObj;
  public GameObject SaveIconObj;
  public GameObject FaderObj;
  public GameObject PlayerHUDObj;
  public GameObject DialogueBoxObj;
  public GameObject TalismanObj;
  public GameObject DeathScreenObj;

  public Stage Stage { get; set; }
  public SoundPlayer SoundPlayer { get; set; }
  public PlayerHUD PlayerHUD { get; set; }
  public MenuLayout MenuCurrent { get; set; }
  /// <summary>
  /// Index into MenuCurrent.MenuOptions; CreateMenu resets it to 0.
  /// </summary>
  public int MenuItemCurrent { get; set; }
  /// <summary>
  /// Set when an option accepts a select; it blocks menu input until CreateMenu or ClearAllMenus
  /// clears it.
  /// </summary>
  public bool MenuBusy { get; set; }
  public bool MenuActive { get; set; }
  public bool TemporaryPlayerInputDisable { get; set; }
  /// <summary>
  /// Last frame's direction state, which Update compares against to detect a fresh push.
  /// </summary>
  public bool UpHeld { get; set; }
  public bool DownHeld { get; set; }
  public bool LeftHeld { get; set; }
  public bool RightHeld { get; set; }

  /// <summary>
  /// One layout per MenuType. A later layout with the same MenuType would overwrite an earlier one.
  /// </summary>
  private Dictionary<MenuType, MenuLayout> Menus { get; set; }
  private Fader PauseBackground { get; set; }
  private Fader ControlMenuBackground { get; set; }

  //---------------------------------
  // Initiation
  //---------------------------------

  public void InitiateTitle(Stage stage) {
    Initiate(stage);
    FadeInScene();
  }

  public void InitiateStage(Stage stage) {
    Initiate(stage);

    // The HUD and dialogue box are created before FadeInScene, so the fader is the later sibling
    // and draws over them as it fades.
    PlayerHUD = InstantiateElement(PlayerHUDObj, transform) as PlayerHUD;
    InstantiateElement(DialogueBoxObj, transform);

    FadeInScene();
  }

  public void InitiateStageIntro(Stage stage) {
    Initiate(stage);
    FadeInScene();
  }

  public void InitiateCredits(Stage stage) {
    Initiate(stage);
    FadeInScene();
  }

  private void Initiate(Stage stage) {
    Stage = stage;
    SoundPlayer = stage.SoundPlayer;

    MenuLayout[] menus = new MenuLayout[] {
      gameObject.AddComponent<MenuTitle>(),
      gameObject.AddComponent<MenuPause>(),
      gameObject.AddComponent<MenuOptions>(),
      gameObject.AddComponent<MenuSound>(),
      gameObject.AddComponent<MenuControls>(),
      gameObject.AddComponent<MenuKeyboard>(),
      gameObject.AddComponent<MenuGamepad>(),
      gameObject.AddComponent<MenuLevelIntro>(),
      gameObject.AddComponent<MenuNewGame>(),
      gameObject.AddComponent<MenuContinue>(),
      gameObject.AddComponent<MenuEnterStage>(),
      gameObject.AddComponent<MenuLevelSelect>(),
      gameObject.AddComponent<MenuSaveCustomGamepadChanges>(),
      gameObject.AddComponent<MenuCheckPointConfirm>(),
      gameObject.AddComponent<MenuQuitStageConfirm>(),
      gameObject.AddComponent<MenuRestartStageConfirm>(),
      gameObject.AddComponent<MenuReturnToHubConfirm>(),
      gameObject.AddComponent<MenuTutorial>()
    };

    Menus = new Dictionary<MenuType, MenuLayout>();
    // Each layout is initiated first and then stored under the MenuType it reports.
    foreach (MenuLayout menu in menus) {
      menu.Initiate(this, stage);
      Menus[menu.MenuType] = menu;
    }
  }

  // Every scene opens by fading in from black
  private void FadeInScene() {
    Fader fader = CreateFader(transform);
    fader.SetFaderColour(FaderColourType.BLACK);
    // The screen goes from opaque black to clear in 0.35 s.
    fader.Fade(1, 0, SceneFadeInDuration);
  }

  //---------------------------------
  // Menu input
  //---------------------------------

  void Update() {
    InputManager inputManager = Stage.InputManager;

    float axisX = inputManager.GetMergedAxisRaw(InputManager.AxisType.MOVE_X, InputManager.AxisType.MENU_X);
    float axisY = inputManager.GetMergedAxisRaw(InputManager.AxisType.MOVE_Y, InputManager.AxisType.MENU_Y);

    // A direction counts once when it is pushed; holding it does not repeat
    bool up = axisY > MenuAxisThreshold;
    bool down = axisY < -MenuAxisThreshold;
    bool right = axisX > MenuAxisThreshold;
    bool left = axisX < -MenuAxisThreshold;

    // Held flags are updated before the early return, so they stay current even while no menu
    // takes input. For example, if axisY is 0.8 and UpHeld is false, up fires once; it cannot fire
    // again until the axis drops to 0.5 or below.
    bool upPressed = up && !UpHeld;
    bool downPressed = down && !DownHeld;
    bool rightPressed = right && !RightHeld;
    bool leftPressed = left && !LeftHeld;

    UpHeld = up;
    DownHeld = down;
    RightHeld = right;
    LeftHeld = left;

    if (!MenuActive || MenuBusy) {
      return;
    }

    // Only one action is handled per frame, in the order enter, back, up, down, right, left.
    if (inputManager.OnButtonDown(InputType.UI_ENTER)) {
      SelectMenuItem();
    } else if (inputManager.OnButtonDown(InputType.UI_BACK)) {
      GoBack();
    } else if (upPressed) {
      // Up steps to the lower index.
      MoveThroughMenu(-1);
    } else if (downPressed) {
      MoveThroughMenu(1);
    } else if (rightPressed) {
      // Right and left change the value of the highlighted option instead of moving the selection.
      MenuCurrent.MenuOptions[MenuItemCurrent].ShiftOptionAlong(1);
    } else if (leftPressed) {
      MenuCurrent.MenuOptions[MenuItemCurrent].ShiftOptionAlong(-1);
    }
  }

  public void MoveThroughMenu(int dir, bool playSound = true) {
    List<MenuOption> options = MenuCurrent.MenuOptions;
    int count = options.Count;

    options[MenuItemCurrent].UnHighlight();

    // Steps in dir with wraparound, skipping disabled options, for at most count steps. With count
    // 4, index 0 and dir -1, ((0 - 1) % 4 + 4) % 4 gives 3. If every option is disabled, count
    // steps bring it back to the starting index.
    int next = MenuItemCurrent;
    for (int i = 0; i < count; i++) {
      next = ((next + dir) % count + count) % count;
      if (!options[next].IsDisabled) {
        break;
      }
    }

    MenuItemCurrent = next;
    options[MenuItemCurrent].Highlight();

    if (playSound) {
      SoundPlayer.PlaySound(SoundIdentifier.UI_MenuMove);
    }
  }

  private void SelectMenuItem() {
    MenuOption option = MenuCurrent.MenuOptions[MenuItemCurrent];

    // If the option is disabled or Select returns false, nothing changes and no sound plays.
    if (!option.IsDisabled && option.Select()) {
      // Control comes back with the next menu (or from the menu that handles the option itself)
      MenuBusy = true;
      MenuActive = false;
      SoundPlayer.PlaySound(SoundIdentifier.UI_MenuSelect);
    }
  }

  private void GoBack() {
    // Back does nothing on the title and level intro menus. On the pause menu it goes to
    // Stage.PausePressed without the back sound.
    switch (MenuCurrent.MenuType) {
      case MenuType.TITLE:
      case MenuType.LEVEL_INTRO:
        return;
      case MenuType.PAUSED:
        Stage.PausePressed();
        return;
    }

    SoundPlayer.PlaySound(SoundIdentifier.UI_Back);

    if (MenuCurrent is MenuYesNo) {
      // Backing out of a question answers "No"
      MenuCurrent.MenuOptions[1].CallFunction();
      return;
    }

    // Menu types not named here get only the back sound.
    switch (MenuCurrent.MenuType) {
      case MenuType.OPTIONS:
        CreatePauseMenu();
        break;
      case MenuType.TUTORIAL:
        // The tutorial returns to options on the title screen and to the pause menu elsewhere.
        if (Stage.SceneType == SceneType.TITLE) {
          CreateOptionsMenu();
        } else {
          CreatePauseMenu();
        }
        break;
      case MenuType.SOUND:
      case MenuType.CONTROLS:
      case MenuType.LEVEL_SELECT:
        CreateOptionsMenu();
        break;
      case MenuType.KEYBOARD:
        CreateControlsMenu();
        break;
      case MenuType.GAMEPAD:
        // If the gamepad menu refuses to exit, no menu is created here and it stays current.
        if (((MenuGamepad)MenuCurrent).AttemptToExitViaPressingBack()) {
          CreateControlsMenu();
        }
        break;
      case MenuType.NEW_GAME:
      case MenuType.CONTINUE:
        CreateTitleMenu();
        break;
    }
  }

  public bool CanUnpause() {
    // Any current menu other than the gamepad menu, including none, allows unpausing.
    MenuGamepad menuGamepad = MenuCurrent as MenuGamepad;
    if (menuGamepad != null) {
      return menuGamepad.AttemptToExitViaUnpause();
    }
    return true;
  }

  //---------------------------------
  // Menus
  //---------------------------------

  public void CreateMenu(MenuType menuType) {
    // The old layout is cleared before the new one is built, and the new one starts active, not
    // busy, at index 0, with player input held off.
    if (MenuCurrent != null) {
      MenuCurrent.ClearMenu();
    }

    MenuCurrent = Menus[menuType];
    MenuItemCurrent = 0;
    MenuActive = true;
    MenuBusy = false;
    TemporaryPlayerInputDisable = true;
    // A direction already held (e.g. the W that opened the menu in scheme A) is not a move in it
    UpHeld = DownHeld = LeftHeld = RightHeld = true;

    MenuCurrent.CreateMenu();

    List<MenuOption> options = MenuCurrent.MenuOptions;
    // An empty layout highlights nothing. If the first option is disabled, the selection moves
    // silently to the next enabled one.
    if (options.Count > 0) {
      if (options[MenuItemCurrent].IsDisabled) {
        MoveThroughMenu(1, false);
      } else {
        options[MenuItemCurrent].Highlight();
      }
    }
  }

  public void ClearAllMenus() {
    // Every layout is cleared, not only the current one.
    foreach (MenuLayout menu in Menus.Values) {
      menu.ClearMenu();
    }

    MenuCurrent = null;
    MenuItemCurrent = 0;
    MenuActive = false;
    MenuBusy = false;
    StartCoroutine(RoutineEnablePlayerInput());
  }

  // The press that closed the menu must not reach the player as well
  private IEnumerator RoutineEnablePlayerInput() {
    // Waits one frame before re-enabling player input.
    yield return null;

    // If a menu was opened during that frame, player input stays disabled.
    if (MenuCurrent == null) {
      TemporaryPlayerInputDisable = false;
    }
  }

  public void CreateTitleMenu() {
    CreateMenu(MenuType.TITLE);
  }

  public void CreateContinueMenu() {
    CreateMenu(MenuType.CONTINUE);
  }

  public void CreateNewGameMenu() {
    CreateMenu(MenuType.NEW_GAME);
  }

  public void CreateOptionsMenu() {
    CreateMenu(MenuType.OPTIONS);
  }

  public void CreateSoundMenu() {
    CreateMenu(MenuType.SOUND);
  }

  public void CreateControlsMenu() {
    CreateMenu(MenuType.CONTROLS);
  }

  public void CreateKeyboardMenu() {
    CreateMenu(MenuType.KEYBOARD);
  }

  public void CreateGamepadMenu() {
    CreateMenu(MenuType.GAMEPAD);
  }

  public void CreateLevelSelectMenu() {
    CreateMenu(MenuType.LEVEL_SELECT);
  }

  public void CreateLevelIntroMenu() {
    CreateMenu(MenuType.LEVEL_INTRO);
  }

  public void CreateTutorialMenu() {
    CreateMenu(MenuType.TUTORIAL);
  }

  // The options menu goes "Back" here, which on the title screen is the title menu
  public void CreatePauseMenu() {
    if (Stage.SceneType == SceneType.TITLE) {
      CreateTitleMenu();
    } else {
      CreateMenu(MenuType.PAUSED);
    }
  }

  public void CreateCheckPointConfirmMenu() {
    CreateMenu(MenuType.CHECKPOINT_CONFIRM);
  }

  public void CreateQuitStageConfirmMenu() {
    CreateMenu(MenuType.QUIT_STAGE_CONFIRM);
  }

  public void CreateRestartStageConfirmMenu() {
    CreateMenu(MenuType.RESTART_STAGE_CONFIRM);
  }

  public void CreateReturnToHubConfirmMenu() {
    CreateMenu(MenuType.RETURN_TO_HUB_CONFIRM);
  }

  public void CreateSaveCustomGamepadChangesMenu() {
    CreateMenu(MenuType.SAVE_CUSTOM_GAMEPAD_CHANGES);
  }

  public void ConfirmCustomGamepadChanges() {
    // Keeps the edited gamepad inputs, while Discard reloads inputs from CurrentGameData. Both
    // then carry on as below.
    Stage.InputManager.ConfirmCustomGamepadChanges();
    LeaveSaveCustomGamepadChangesMenu();
  }

  public void DiscardCustomGamepadChanges() {
    Stage.InputManager.SetCurrentGameDataToInputs();
    LeaveSaveCustomGamepadChangesMenu();
  }

  // Carries on with whatever the gamepad menu was leaving for when the question came up
  private void LeaveSaveCustomGamepadChangesMenu() {
    MenuGamepad menuGamepad = Menus[MenuType.GAMEPAD] as MenuGamepad;

    // Unpausing takes priority, then the back button, then a pending scheme change.
    if (menuGamepad.TriedToExitViaUnpause) {
      Stage.UnPauseGo();
    } else if (menuGamepad.TriedToExitViaBackButton) {
      CreateControlsMenu();
    } else {
      // -1 means no scheme change is pending. After it is applied it is reset to -1 so it is not
      // applied again.
      if (menuGamepad.TriedToChangeToControlScheme != -1) {
        Stage.InputManager.SetLayoutPreferenceForGamepad(Stage.InputManager.Gamepad, menuGamepad.TriedToChangeToControlScheme);
        menuGamepad.TriedToChangeToControlScheme = -1;
      }
      CreateGamepadMenu();
    }
  }

  public void CreatePauseBackground() {
    PauseBackground = CreateBackground(PauseBackgroundAlpha);
  }

  public void RemovePauseBackground() {
    // Does nothing when no pause background exists.
    if (PauseBackground != null) {
      Destroy(PauseBackground.gameObject);
      PauseBackground = null;
    }
  }

  public void CreateControlMenuBackground() {
    ControlMenuBackground = CreateBackground(ControlMenuBackgroundAlpha);
  }

  public void RemoveControlMenuBackground() {
    if (ControlMenuBackground != null) {
      Destroy(ControlMenuBackground.gameObject);
      ControlMenuBackground = null;
    }
  }

  private Fader CreateBackground(float alpha) {
    Fader background = CreateFader(transform);
    background.SetFaderColour(FaderColourType.BLACK);
    // The fader runs from 0 to 1 in 0.1 s and is created with AlphaMult set to alpha, for example
    // 0.6 for pause.
    background.AlphaMult = alpha;
    background.Fade(0, 1, BackgroundFadeDuration);
    return background;
  }

  //---------------------------------
  // Elements
  //---------------------------------

  public GUIElement CreateGUIElement(GameObject obj, Transform parent, Vector2 pos, Vector2 anchor) {
    GUIElement element = InstantiateElement(obj, parent);
    element.SetPositionAndAnchor(pos, anchor);
    return element;
  }

  public GUIElement CreateGUIElement(GameObject obj, Transform parent, Vector2 pos) {
    // The default anchor is the centre, (0.5, 0.5).
    return CreateGUIElement(obj, parent, pos, new Vector2(0.5f, 0.5f));
  }

  public GUIElement CreateText(string str, Transform parent, Vector2 pos, Vector2 anchor) {
    GUIElement element = CreateGUIElement(MenuTextObj, parent, pos, anchor);
    element.Text.text = str;
    return element;
  }

  public GUIElement CreateText(string str, Transform parent, Vector2 pos) {
    return CreateText(str, parent, pos, new Vector2(0.5f, 0.5f));
  }

  public GUIElement CreateHeading(string str, Transform parent, Vector2 pos, Vector2 anchor) {
    GUIElement element = CreateText(str, parent, pos, anchor);
    // A heading is menu text with a 36-point font, switched to bright text.
    element.Text.fontSize = HeadingFontSize;
    element.SetTextToBright();
    return element;
  }

  public GUIElement CreateHeading(string str, Transform parent, Vector2 pos) {
    return CreateHeading(str, parent, pos, new Vector2(0.5f, 0.5f));
  }

  public GUIElement CreateMenuOption(string str, Transform parent, Vector2 pos, Vector2 anchor, Function function) {
    GUIElement element = CreateGUIElement(MenuOptionObj, parent, pos, anchor);
    element.Text.text = str;
    // The callback stored in CallFunction is what GoBack invokes when it answers a yes/no menu.
    element.CallFunction = function;
    return element;
  }

  public Fader CreateFader(Transform parent) {
    return InstantiateElement(FaderObj, parent) as Fader;
  }

  public TalismanUI CreateTalisman() {
    return InstantiateElement(TalismanObj, transform) as TalismanUI;
  }

  public UILineRenderer CreateLineRenderer(Transform parent, Vector2 pos) {
    GameObject obj = new GameObject("UI Line Renderer");
    RectTransform rectTransform = obj.AddComponent<RectTransform>();
    rectTransform.SetParent(parent);
    // SetParent keeps the world position, so the local position and scale are reset before pos is
    // applied as an anchored position relative to the parent.
    rectTransform.localPosition = Vector3.zero;
    rectTransform.localScale = new Vector3(1, 1, 1);
    rectTransform.anchoredPosition = pos;
    return obj.AddComponent<UILineRenderer>();
  }

  // Clones the prefab under the parent, keeping the prefab's own layout
  private GUIElement InstantiateElement(GameObject obj, Transform parent) {
    GameObject clone = Instantiate(obj, parent);
    GUIElement element = clone.GetComponent<GUIElement>();
    // Every element is given this UISystem before it is returned, so callers can position it or
    // set its text right away.
    element.Initiate(this);
    return element;
  }
}
