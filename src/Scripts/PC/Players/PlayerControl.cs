/*
 * Connects the input manager to the PlayableCharacter on the same GameObject, once per frame.
 * Initiate must be called first: it gives the character the stage, marks it as the player,
 * initiates it, and captures the stage's UI system and input manager. Until then, Update and
 * FixedUpdate do nothing because InputManager is null. Input is read and forwarded only when the
 * game is not paused, inputs are active, the character's state accepts inputs, and the UI has not
 * disabled them. The character's frame and physics updates run whenever the game is not paused.
 * Freeze and Unfreeze toggle global input and invulnerability.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
    /// <summary>
    /// Dead zones: horizontal values below 0.2 and vertical values below 0.7 in magnitude count as
    /// zero. Vertical needs a much stronger push; for example, 0.5 up is ignored.
    /// </summary>
    private const float InputXThreshold = 0.2f;
    private const float InputYThreshold = 0.7f;
    /// <summary>
    /// To pick a weapon, the d-pad vector must be longer than this, and its angle must lie within
    /// 25 degrees of right, up or down.
    /// </summary>
    private const float ChangeWeaponThreshold = 0.575f;
    private const float ChangeWeaponAngleLimit = 25f;

    private PlayableCharacter Character { get; set; }
    private InputManager InputManager { get; set; }
    private bool JumpPressed { get; set; }
    private bool AttackPressed { get; set; }

    private UISystem UISystem { get; set; }
    public bool JumpHeld { get; set; } //Purposefully public for Bird

    public void Initiate(Stage stage) {
        Character = GetComponent<PlayableCharacter>();
        Character.Stage = stage;
        Character.IsPlayer = true;
        Character.Initiate();

        UISystem = stage.UISystem;
        InputManager = stage.InputManager;
    }

    void Update() {
        if (InputManager != null) {
            if (!Stage.IsPaused && Stage.InputsActive && Character.State.IsAcceptingInputs && !UISystem.TemporaryPlayerInputDisable) {
                UpdateDirectionalInput();
                UpdateActionInput();
            } else {
                // Cleared whenever input is blocked, so a held jump never carries over through a
                // pause or disabled input.
                JumpHeld = false;
            }
            if (!Stage.IsPaused) {
                // Runs even while input is blocked; only pausing stops the character's frame
                // update.
                Character.UpdateNonFixed();
            }
        }
    }

    void FixedUpdate() {
        if (InputManager != null && !Stage.IsPaused) {
            Character.UpdateFixed();
        }
    }

    private void UpdateDirectionalInput() {
        //Update XInput
        float xInput = InputManager.GetAxis(InputManager.AxisType.MOVE_X);
        // Abs makes the dead zone symmetric. Values at or above the threshold pass through
        // unscaled, so 0.25 stays 0.25.
        if (Mathf.Abs(xInput) < InputXThreshold) {
            xInput = 0;
        }
        Character.ReceiveXInput(xInput);

        //Update YInput
        float yInput = InputManager.GetAxis(InputManager.AxisType.MOVE_Y);
        if (Mathf.Abs(yInput) < InputYThreshold) {
            yInput = 0;
        }
        Character.RecieveYInput(yInput);
    }

    private void UpdateActionInput() {
        //Jumping
        if (InputManager.OnButtonDown(InputType.P_JUMP)) {
            Character.JumpPressed();
        }
        // JumpHeld is rewritten every frame from the button's held state, so releasing the button
        // clears it on the next Update.
        if (InputManager.OnButtonHeld(InputType.P_JUMP)) {
            JumpHeld = true;
        } else {
            JumpHeld = false;
        }

        //Attacking
        if (InputManager.OnButtonDown(InputType.P_ATTACK)) {
            Character.AttackPressed();
        }
        if (InputManager.OnButtonHeld(InputType.P_ATTACK)) {
            Character.AttackHeld();
        }

        //Manaball
        if (InputManager.OnButtonDown(InputType.P_MANABALL)) {
            Character.ManaButtonPressed();
        }
        // Charging is attempted on every frame the button is held, and casting is attempted on
        // release. The character decides whether each attempt takes effect.
        if (InputManager.OnButtonHeld(InputType.P_MANABALL)) {
            Character.AttemptToStartChargingManaball();
        }
        if (InputManager.OnButtonRelease(InputType.P_MANABALL)) {
            Character.AttemptToCastManaball();
        }

        //Dodge
        if (InputManager.OnButtonDown(InputType.P_DODGE)) {
            Character.AttemptToDodge();
        }

        //Block
        if (InputManager.OnButtonHeld(InputType.P_BLOCK)) {
            Character.UpdateBlockInput(true);
        } else {
            Character.UpdateBlockInput(false);
        }

        UpdateChangeWeaponInput();
    }

    private void UpdateChangeWeaponInput() {
        // Weapon buttons take priority: if any of them fired this frame, the d-pad is not read at
        // all.
        bool switchWeaponInputPressed = false;
        #region Button Input
        if (InputManager.OnButtonDown(InputType.P_WEAPON_STEELSWORD)) {
            Character.AttemptToSwitchWeapon(WeaponType.SWORD);
            switchWeaponInputPressed = true;
        }
        if (InputManager.OnButtonDown(InputType.P_WEAPON_FIRESWORD)) {
            Character.AttemptToSwitchWeapon(WeaponType.FIRE_SWORD);
            switchWeaponInputPressed = true;
        }
        if (InputManager.OnButtonDown(InputType.P_WEAPON_ICEAXE)) {
            Character.AttemptToSwitchWeapon(WeaponType.ICE_AXE);
            switchWeaponInputPressed = true;
        }
        #endregion

        #region Stick Input
        //D-Pad
        if (!switchWeaponInputPressed) {
            float dPadXValue = InputManager.GetAxis(InputManager.AxisType.DPAD_X);
            float dPadYValue = InputManager.GetAxis(InputManager.AxisType.DPAD_Y);

            Vector2 dPadVector = new Vector2(dPadXValue, dPadYValue);
            float dPadMagnitude = dPadVector.magnitude;
            float dPadAngle = Calculations.GetAngle(dPadXValue, dPadYValue);
            // Maps negative angles into 0–360; for example, -90 becomes 360 - 90 = 270.
            if (dPadAngle < 0) {
                dPadAngle = 360 - -dPadAngle;
            }
            if (dPadMagnitude > ChangeWeaponThreshold) {
                // The right band wraps around 0 and accepts angles above 335 or below 25. Up
                // accepts 65 to 115 and down accepts 245 to 295. Left and the gaps between bands
                // select nothing. The check repeats on every frame the d-pad is held.
                if ((dPadAngle > 360 - ChangeWeaponAngleLimit) || (dPadAngle < ChangeWeaponAngleLimit)) {
                    Character.AttemptToSwitchWeapon(WeaponType.SWORD); //D-Pad Right
                } else if ((dPadAngle > 90 - ChangeWeaponAngleLimit) && (dPadAngle < 90 + ChangeWeaponAngleLimit)) {
                    Character.AttemptToSwitchWeapon(WeaponType.ICE_AXE); //D-Pad Up
                } else if ((dPadAngle > 270 - ChangeWeaponAngleLimit) && (dPadAngle < 270 + ChangeWeaponAngleLimit)) {
                    Character.AttemptToSwitchWeapon(WeaponType.FIRE_SWORD); //D-Pad Down
                }
            }
        }
        #endregion
    }

    public void Freeze() {
        // Global input is disabled first, so Update stops forwarding input. Movement is then
        // cancelled and X input zeroed, so the character does not keep running on the last value
        // it received.
        Stage.InputsActive = false;
        Character.CancelMovement();
        Character.ReceiveXInput(0f);
        Character.Invulnerable = true; //so it doesn't proc anything (like camera transisitons)
    }

    public void Unfreeze() {
        // Movement is not restored here; input resumes being read on the next Update.
        Stage.InputsActive = true;
        Character.Invulnerable = false;
    }
}
