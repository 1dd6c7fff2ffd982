/// <summary>
/// Maps stage enum values to display titles, builds tutorial prompts that show the player's current
/// bindings, and holds fixed intro and stage description text. The three nested static classes
/// share no state. Tutorial.GetTutorialText calls GetTutorialButtonStr once for each prompted
/// action and then picks a message by index. GetTutorialButtonStr reads the InputManager on every
/// call to decide between keyboard and gamepad wording, so the labels follow the device in use at
/// the moment text is requested.
/// </summary>
public class Script
{
    /// <summary>
    /// Holds display titles for stages; GetLevelName is the only lookup from StageType to these
    /// strings.
    /// </summary>
    public static class LevelNames
    {
        public const string BloodGrounds = "The Bloodgrounds";
        public const string BloodTower = "The Blood Tower";
        public const string Highlands = "The Highlands";
        public const string HighTower = "The Highlands Tower";
        public const string WolfWoods = "The Wolfwoods";
        /// <summary>
        /// The field name says tower but the title is the caves name, and GetLevelName returns it
        /// for WOLF_TOWER; IntroText stores the matching description as WolfCaves.
        /// </summary>
        public const string WolfTower = "The Wolf Caves";
        public const string PetraWaste = "Petra Wastelands";
        public const string Sewers = "The Sewers";
        public const string OldTown = "Old Town";
        public const string GreatHall = "The Great Hall";
        public const string CastleBridge = "Castlebridge";
        public const string VrollsCastle = "Vroll's Castle";

        /// <summary>
        /// Each listed StageType returns its constant directly; any value without a case, including
        /// a stage added to the enum later, falls to default and yields string.Empty rather than
        /// throwing, so a new stage needs its own case here.
        /// </summary>
        public static string GetLevelName(StageType stageType)
        {
            switch (stageType)
            {
                case StageType.BLOOD_GROUNDS:
                    return BloodGrounds;
                case StageType.BLOOD_TOWER:
                    return BloodTower;
                case StageType.HIGHLANDS:
                    return Highlands;
                case StageType.HIGH_TOWER:
                    return HighTower;
                case StageType.WOLF_WOODS:
                    return WolfWoods;
                case StageType.WOLF_TOWER:
                    return WolfTower;
                case StageType.PETRA_WASTE:
                    return PetraWaste;
                case StageType.SEWERS:
                    return Sewers;
                case StageType.OLD_TOWN:
                    return OldTown;
                case StageType.CASTLE_BRIDGE:
                    return CastleBridge;
                case StageType.THE_GREAT_HALL:
                    return GreatHall;
                case StageType.VROLLS_CASTLE:
                    return VrollsCastle;
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Builds tutorial prompt text and its display duration, substituting labels for the player's
    /// current keyboard or gamepad bindings.
    /// </summary>
    public static class Tutorial
    {
        /// <summary>
        /// The indices are not contiguous (0 to 3, 5 to 7, 10 to 17 and 100). Any other index, such
        /// as 4 or 8, matches no case and returns TutorialData with TextStr null and Duration 0, so
        /// callers must handle null text.
        /// </summary>
        public static TutorialData GetTutorialText(int tutorialIndex, InputManager inputManager)
        {
            // Left null when no case matches, which is how an unknown index reaches the caller.
            string tutorialStr = null;
            // Stays 0 for index 100 and for any unmatched index, since only the other cases assign
            // it.
            float duration = 0;

            // Every label is resolved before the switch, whatever the index. Each call therefore
            // performs all of these input lookups, and a message only needs to concatenate the
            // string it uses.
            string attackStr = GetTutorialButtonStr(InputType.P_ATTACK, inputManager);
            string dodgeBackStr = GetTutorialButtonStr(InputType.P_DODGE, inputManager);
            string jumpStr = GetTutorialButtonStr(InputType.P_JUMP, inputManager);
            string manaBallStr = GetTutorialButtonStr(InputType.P_MANABALL, inputManager);
            string manaBombStr = GetTutorialButtonStr(InputType.P_MANABOMB, inputManager);
            string crouchStr = GetTutorialButtonStr(InputType.P_CROUCH, inputManager);
            string weaponSteelStr = GetTutorialButtonStr(InputType.P_WEAPON_STEELSWORD, inputManager);
            string weaponFireStr = GetTutorialButtonStr(InputType.P_WEAPON_FIRESWORD, inputManager);
            string weaponIceStr = GetTutorialButtonStr(InputType.P_WEAPON_ICEAXE, inputManager);
            string blockStr = GetTutorialButtonStr(InputType.P_BLOCK, inputManager);

            // Cases are listed out of numeric order, which has no effect on a switch; each index
            // must still appear only once.
            switch (tutorialIndex)
            {
                case 0:
                    tutorialStr = "Press " + attackStr + " to Attack and " + dodgeBackStr + " to dodge backwards.";
                    duration = 5.5f;
                    break;
                case 1:
                    tutorialStr = "Passing a Beacon restores your Vitality and Mana to their fullest plus chronicles your fate in the annals of history";
                    duration = 6.5f;
                    break;
                case 15:
                    tutorialStr = "Press " + jumpStr + " to perform a mighty leap.";
                    duration = 4.75f;
                    break;
                case 16:
                    tutorialStr = "Hearts restore Vitality alone";
                    duration = 4f;
                    break;
                case 17:
                    tutorialStr = "The Divine Angel will also restore your Vitality and Mana to their fullest.";
                    duration = 5f;
                    break;
                case 2:
                    tutorialStr = "Press " + manaBallStr + " to fire a Mana Spirit. Press and hold to charge up this attack.";
                    duration = 7;
                    break;
                case 3:
                    // Describes crouching in words and inserts only the mana ball label, so on a
                    // gamepad this reads as, for example, "press X whilst crouching" rather than
                    // using the combined mana bomb label.
                    tutorialStr = "When the Mana bar is full press " + manaBallStr + " whilst crouching to release a devastating Mana Blast";
                    duration = 6.75f;
                    break;
                case 12:
                    tutorialStr = "Press and Hold " + attackStr + " to charge up a Brutal Attack that can only be unleashed with careful timing.";
                    duration = 6;
                    break;
                case 13:
                    tutorialStr = "A perfectly timed block will cause your opponent to become temporarily stunned, allowing you to perform a powerful Critical Strike with " + attackStr + ".";
                    duration = 7;
                    break;
                case 14:
                    tutorialStr = "Killing a foe with a Critical Strike pleases the Great Horned Metal God, so restores some mana.";
                    duration = 5;
                    break;
                case 5:
                    tutorialStr = "Magic bolts and fireballs can be blocked (press " + blockStr + ") or struck in mid-air to deflect them back to their source.";
                    duration = 6;
                    break;
                case 6:
                    // Uses two labels. With a gamepad whose weapon switch is on the D-Pad this
                    // becomes "Press Left on the D-Pad ... Press Up on the D-Pad ...", built by
                    // the weapon branch of GetTutorialButtonStr.
                    tutorialStr = "Your sword becomes imbued with the power of fire. Press " + weaponFireStr + " to engulf your sword in flames. Press " + weaponSteelStr + " to return your sword to its normal state.";
                    duration = 9;
                    break;
                case 7:
                    tutorialStr = "Your sword becomes imbued with the power of ice. Press " + weaponIceStr + " to transform your blade into a frozen axe.";
                    duration = 6;
                    break;
                case 10:
                    tutorialStr = "Press " + blockStr + " to block.";
                    duration = 4.25f;
                    break;
                case 11:
                    tutorialStr = "If block is held continually, enemies will inflict an increasing amount of damage with each strike.";
                    duration = 6.5f;
                    break;
                // Uses the literal word Attack instead of attackStr and sets no duration, so
                // Duration is returned as 0.
                case 100:
                    tutorialStr = "Press Attack to honour the Great Horned Metal God in thanks for your victory!";
                    break;
                default:
                    break;
            }

            // A new TutorialData is built for every index, so a result is returned even when
            // TextStr is null.
            return new TutorialData
            {
                TextStr = tutorialStr,
                Duration = duration
            };
        }

        /// <summary>
        /// Takes the keyboard branch when no joystick is connected, and also when one is connected
        /// but its Gamepad type is Unknown. An unrecognised pad therefore gets keyboard labels; the
        /// condition reduces to !JoystickConnected || Gamepad == Unknown.
        /// </summary>
        public static string GetTutorialButtonStr(InputType inputType, InputManager inputManager)
        {
            if (!inputManager.JoystickConnected || (inputManager.JoystickConnected && inputManager.Gamepad == GamePadType.Unknown))
            {
                switch (inputType)
                {
                    case InputType.P_MANABOMB:
                        // Joins crouch's stored label text from KeyboardInputStr with the mana
                        // ball key formatted by GetKeyStringTutorial, giving "<crouch label> +
                        // <mana ball key>". No P_MANABOMB binding is read.
                        return inputManager.KeyboardInputStr[InputType.P_CROUCH] + " + " + Constants.Labels.GetKeyStringTutorial(inputManager.KeyboardInputs[InputType.P_MANABALL]);
                    case InputType.P_CROUCH:
                        // Crouch reads the prepared string from KeyboardInputStr instead of
                        // formatting the raw key from KeyboardInputs like the default case.
                        return inputManager.KeyboardInputStr[InputType.P_CROUCH];
                    default:
                        // Every other action formats its raw keyboard binding through
                        // Constants.Labels.GetKeyStringTutorial.
                        return Constants.Labels.GetKeyStringTutorial(inputManager.KeyboardInputs[inputType]);
                }
            }
            else
            {
                // Gamepad branch: crouch and the three weapon switches are described as hard-coded
                // directions, and every other action uses the display name of its bound button for
                // the detected pad type.
                switch (inputType)
                {
                    case InputType.P_CROUCH:
                        return "Down";
                    case InputType.P_MANABOMB:
                        // Recurses with P_MANABALL while the joystick state is unchanged, so the
                        // call re-enters this branch, hits the default case and returns a button
                        // name, giving for example "Down + <button name>". The recursion stops
                        // after one level.
                        string manaBallStr = GetTutorialButtonStr(InputType.P_MANABALL, inputManager);
                        return "Down + " + manaBallStr;
                    case InputType.P_WEAPON_STEELSWORD:
                    case InputType.P_WEAPON_FIRESWORD:
                    case InputType.P_WEAPON_ICEAXE:
                        string result = string.Empty;
                        // Picks the direction for the requested weapon; result starts empty, and
                        // the outer case only admits these three values.
                        switch (inputType)
                        {
                            case InputType.P_WEAPON_STEELSWORD:
                                result = "Up";
                                break;
                            case InputType.P_WEAPON_FIRESWORD:
                                result = "Left";
                                break;
                            case InputType.P_WEAPON_ICEAXE:
                                result = "Right";
                                break;
                        }
                        // Appends where the direction is pressed. For example, P_WEAPON_ICEAXE
                        // with RIGHT_STICK gives "Right on the Right Stick". A
                        // JoystickChangeWeaponInputType other than these three leaves the bare
                        // direction, such as "Right".
                        switch (inputManager.JoystickChangeWeaponInputType)
                        {
                            case GamepadInputType.LEFT_STICK:
                                result += " on the Left Stick";
                                break;
                            case GamepadInputType.RIGHT_STICK:
                                result += " on the Right Stick";
                                break;
                            case GamepadInputType.D_PAD:
                                result += " on the D-Pad";
                                break;
                        }
                        return result;
                    default:
                        // Looks up the bound gamepad button for this action in JoystickInputs and
                        // converts it to a name for the current pad type.
                        return Constants.GamepadButtons.GetDisplayNameOfGamepadButton(inputManager.JoystickInputs[inputType], inputManager.Gamepad);
                }
            }
        }
    }

    /// <summary>
    /// Constant text only, with no logic. It holds the opening screen messages, two continue
    /// prompts and one description per stage under names that match LevelNames (WolfCaves pairs
    /// with the WolfTower title).
    /// </summary>
    public static class IntroText
    {
        public const string FirstScreenDescription_1 = "Thank you for buying Slain! - if you were familiar with the development of our title, we had a little trouble close to launch and were forced to ship Slain! in a state we were not happy with.\nPurchasing the game now is helping us finish development to get the game to our initial vision, so thank you very much.\n\nPatch 1 has already been released and 1.5 is on its way with 2 coming within 6 weeks.\nOf course, please refund if you would like to wait for the final product (we will be doing another 10% sale around the time of Patch 2 release) but your custom now is greatly helping us finish this title ASAP! - Thanks";
        public const string FirstScreenDescription_2 = "What to expect in Patch 2:\n\n- New stage: The Petra Forest.\n- Climactic battle against Vroll.\n- New combat mechanics including a charge up attack.\n- Improved boss and enemy AI.\n- New sound effects and improved sound balance.\n- Improved animations and visuals.\n- Improved level design.\n- Full Steam achievements list.";

        /// <summary>
        /// Two wordings of the continue prompt, one for keys and one for buttons; choosing between
        /// them happens in the code that reads them.
        /// </summary>
        public const string FirstScreenContinueKey = "Press any key to continue";
        public const string FirstScreenContinueButton = "Press any button to continue";

        public const string Bloodgrounds = "As the vile armies of Lord Vroll surged from the fallen southlands of Chalh, those who stood defiantly against the invading monstrosities were butchered without mercy. Victory was swift and brutal, and in the wake of the rampant horde all corners of the land were left awash with blood.";
        public const string BloodTower = "Prior to its fall, this tower was a symbol of strength and provided sanctuary to the brave defenders of Chalh. Ransacked and overrun with Lord Vroll’s murderous servants, this previously noble structure now stands grey and cold like a forgotten tombstone.";
        public const string Highlands = "Once serene and bountiful, the windswept plains of the Highlands have fallen into decay under the poison footfalls of Vroll’s swarming fiends. Murderous witches and skeletons dominate the blighted countryside, offering only a painful death to unwary trespassers.";
        public const string HighTower = "Howls and shrieks of despair can be heard from within the crumbling walls of the Highlands Tower.Rising from the bleak landscape, this formerly stately palace is now prison to the tortured soul of a once admired noblewoman, tricked into damning herself and her kin by the villainous Lord Vroll.";
        public const string WolfWoods = "Long ago, the mighty wolves protected these magical woods, but the soil has since turned rancid and the peaceful creatures of the forest are now defiled by evil. Stories speak of a great spirit that dwells amongst the trees, but adventurers who have set foot inside the woods to seek its wisdom have never returned…";
        public const string WolfCaves = "Since the decimation of the Wolf Lords, these ancient caverns have been left unattended. Vroll’s taint now permeates the sacred chambers. Mushrooms formerly harvested for food have grown into poisonous predators and hitherto harmless creatures twisted by vile mutations.";
        public const string Sewers = "A sickening plague flows through the tunnels and drains of this vast subterranean labyrinth. To safeguard his citadel from interlopers, Vroll has littered the passageways with deadly contraptions and diseased sentinels.";
        public const string OldTown = "Formerly a bustling market town, now its streets are desolate and deserted. Spectres hold sway here, tethered to the physical world by Lord Vroll’s murderous malice. Rumours tell of armoured apparitions that crush any unsuspecting mortals that stray into their path.";
        public const string TheGreatHall = "Before this time of strife, the Great Hall served as a court of justice where citizens were treated fairly and with respect. Now the grand chambers instead echo with the wail of spectres and the word of law has no place under its desecrated arches.";
        public const string Castlebridge = "Guarded by his terrible hordes, this span’s broken walkways and collapsing ramparts serve as Vroll’s last line of defence – beyond stands the bleak edifice of his castle. All who have tried to forge a path to its gates have met with a grisly demise.";
        public const string VrollsCastle = "Once the proud symbol of Chalh’s freedom, the castle’s towering spires now throb and crackle with arcane energies. Chilling tales are told of what lies within its walls, but no hero has yet proven bold enough to breach its fortifications and glean the truth.";
        public const string PetraWaste = "When the heart of the last Giant King was pierced, the immense magical energy released petrified everything for miles creating the Petra.  Prolonged exposure has made half-stone mutations of creatures unlucky enough to wander into this wasteland.  They and rock beasts summoned by Lord Vroll make the Petra uninhabitable and impassable.";
    }
}
