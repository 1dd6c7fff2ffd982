/*
 * Shows the intro screen for the upcoming stage. Initiate reads the stage type from
 * CurrentGameData, sets the background sprite, fades out the music and starts RoutineTextAppear.
 * That coroutine creates the title and description text through the stage's UISystem, then starts
 * RoutineButtonAppear, which builds the level intro menu. The StageType property is the shared
 * state: GetSprite, GetIntroText and GetDescriptionTextColour each switch on it. Initiate must
 * therefore assign it before any of them run.
 */
using UnityEngine;
using System.Collections;




public class IntroScene : MonoBehaviour
{
	//---------------------------------
	// Properties
	//---------------------------------

	public StageType HackStage;
	
	/// <summary>
	/// One background sprite per stage, set in the Inspector. GetSprite maps StageType onto these
	/// fields, so a field left empty gives that stage no background.
	/// </summary>
	public Sprite BloodgroundsSprite;
	public Sprite BloodTowerSprite;
	public Sprite HighlandsSprite;
	public Sprite HighTowerSprite;
	public Sprite WolfWoodsSprite;
	public Sprite WolfTowerSprite;
	public Sprite PetraWasteSprite;
	public Sprite SewersSprite;
	public Sprite OldTownSprite;
	public Sprite GreatHallSprite;
	public Sprite CastlebridgeSprite;
	public Sprite VrollsCastleSprite;




	//---------------------------------
	// Properties
	//---------------------------------

	// Stage
	private Stage Stage { get; set; }


	// StageType
	private StageType StageType { get; set; }


	// Text
	private GUIElement TitleText { get; set; }
	private GUIElement DescriptionText { get; set; }




	//---------------------------------
	// Initialisation
	//---------------------------------

	public void Initiate (Stage stage)
	{
		// Kept so the delayed coroutines can still reach UISystem after Initiate has returned.
		Stage = stage;
		// The stage type comes from CurrentGameData, not from the stage argument. It must be set
		// here, before GetSprite, because every helper switches on it.
		StageType = CurrentGameData.UpcomingStage;

		Camera mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();

		// Set the scene's background
		SpriteRenderer BGSprite = transform.Find ("BG Sprite").GetComponent<SpriteRenderer> ();
		// Stage types without a case in GetSprite return null and leave the renderer with no
		// sprite.
		BGSprite.sprite = GetSprite ();

		// Fade out background music
		Stage.SoundPlayer.MusicController.FadeOut (0.5f);

		// Show the stage's title and description
        StartCoroutine(RoutineTextAppear());
	}


	//---------------------------------
	// Coroutines
	//---------------------------------

	IEnumerator RoutineTextAppear ()
	{
		// Timeline: the text is created 0.4 s after Initiate and fades over 0.5 s. The menu is
		// created 0.35 s after that, at about 0.75 s, while the text is still fading.
		yield return new WaitForSeconds (0.4f);

		// Create title
		Vector2 titleOffset = new Vector2 (0.0f, 155.0f);
		Vector2 titlePivot = new Vector2 (0.5f, 0.5f);
		// The title sits 155 units above the centre of the UISystem transform with a centred
		// pivot, and its string comes from the level-name lookup for this StageType.
		TitleText = Stage.UISystem.CreateText (Script.LevelNames.GetLevelName (StageType), Stage.UISystem.transform, titleOffset, titlePivot);
		TitleText.Text.fontSize = 42;
		TitleText.SetTextToBright ();
		// The description below is given the same Fade arguments, so both texts change over the
		// same 0.5 s.
		TitleText.Fade(0.0f, 1.0f, 0.5f);

		// Create description
		Vector2 descriptionTextOffset = GetDescriptionTextOffset ();
		Vector2 descriptionPivot = new Vector2 (0.5f, 0.5f);
		// For stage types without a case, GetIntroText returns string.Empty, so this text object
		// is created with no content.
		DescriptionText = Stage.UISystem.CreateText (GetIntroText(), Stage.UISystem.transform, descriptionTextOffset, descriptionPivot);
		// The box is 630 by 360. With UpperCenter alignment and wrapping on, long descriptions
		// break at 630 units and fill the box downward from its top edge.
		DescriptionText.SetWidthAndHeight(new Vector2(GetDescriptionTextWidth(), 360.0f));
		DescriptionText.Text.alignment = TextAnchor.UpperCenter;
		// White for most stages; the tower stages get a tint.
		DescriptionText.Text.color = GetDescriptionTextColour();
		DescriptionText.Text.horizontalOverflow = HorizontalWrapMode.Wrap;
		DescriptionText.Text.fontSize = 20;
		DescriptionText.Fade (0.0f, 1.0f, 0.5f);

		// Begin delay on creating the floating button
		StartCoroutine (RoutineButtonAppear ());
	}

    /// <summary>
    /// The same width is used for every stage type.
    /// </summary>
    private float GetDescriptionTextWidth()
    {
        return 630.0f;
    }

	/// <summary>
	/// The offset is 85 units below the centre. The title is 155 above it, so the two anchor points
	/// are 240 units apart.
	/// </summary>
	private Vector2 GetDescriptionTextOffset ()
	{
        return new Vector2(0.0f, -85.0f);
	}


	private Color GetDescriptionTextColour ()
	{
		// Each channel is written as a 0–255 value divided by 255 to fit Unity's 0–1 range; for
		// example, 231 / 255 ≈ 0.906. HIGH_TOWER and WOLF_TOWER share one colour, and every other
		// stage falls to opaque white.
		switch (StageType) {
		case StageType.BLOOD_TOWER:
			return new Color (231 / 255.0f, 187 / 255.0f, 187 / 255.0f, 255 / 255.0f);
		case StageType.HIGH_TOWER:
			return new Color (206 / 255.0f, 225 / 255.0f, 244 / 255.0f, 255 / 255.0f);
		case StageType.WOLF_TOWER:
			return new Color (206 / 255.0f, 225 / 255.0f, 244 / 255.0f, 255 / 255.0f);
		default:
			return new Color (255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
		}
	}


	IEnumerator RoutineButtonAppear ()
	{
		// Counted from when RoutineTextAppear reaches its StartCoroutine call, not from Initiate.
		yield return new WaitForSeconds (0.35f);

		Stage.UISystem.CreateLevelIntroMenu ();
	}




	//---------------------------------
	// Helpers
	//---------------------------------

	private Sprite GetSprite ()
	{
		// There is one case per sprite field. Any other StageType value returns null.
		switch (StageType) {
		case StageType.BLOOD_GROUNDS:
			return BloodgroundsSprite;
		case StageType.BLOOD_TOWER:
			return BloodTowerSprite;
		case StageType.HIGHLANDS:
			return HighlandsSprite;
		case StageType.HIGH_TOWER:
			return HighTowerSprite;
		case StageType.WOLF_WOODS:
			return WolfWoodsSprite;
		case StageType.WOLF_TOWER:
			return WolfTowerSprite;
		case StageType.PETRA_WASTE:
			return PetraWasteSprite;
		case StageType.SEWERS:
			return SewersSprite;
		case StageType.OLD_TOWN:
			return OldTownSprite;
		case StageType.THE_GREAT_HALL:
			return GreatHallSprite;
		case StageType.CASTLE_BRIDGE:
			return CastlebridgeSprite;
		case StageType.VROLLS_CASTLE:
			return VrollsCastleSprite;
		default:
			return null;
		}
	}


	private string GetIntroText ()
	{
		// The case order does not matter. PETRA_WASTE has a text even though it comes last, and
		// unmapped types return an empty string.
		switch (StageType) {
		case StageType.BLOOD_GROUNDS:
			return "As the vile armies of Lord Vroll surged from the fallen southlands of Chalh, those who stood defiantly against the invading monstrosities were butchered without mercy. Victory was swift and brutal, and in the wake of the rampant horde all corners of the land were left awash with blood.";
		case StageType.BLOOD_TOWER:
			return "Prior to its fall, this tower was a symbol of strength and provided sanctuary to the brave defenders of Chalh. Ransacked and overrun with Lord Vroll’s murderous servants, this previously noble structure now stands grey and cold like a forgotten tombstone.";
		case StageType.HIGHLANDS:
			return "Once serene and bountiful, the windswept plains of the Highlands have fallen into decay under the poison footfalls of Vroll’s swarming fiends. Murderous witches and skeletons dominate the blighted countryside, offering only a painful death to unwary trespassers.";
		case StageType.HIGH_TOWER:
			return "Howls and shrieks of despair can be heard from within the crumbling walls of the Highlands Tower.Rising from the bleak landscape, this formerly stately palace is now prison to the tortured soul of a once admired noblewoman, tricked into damning herself and her kin by the villainous Lord Vroll.";
		case StageType.WOLF_WOODS:
			return "Long ago, the mighty wolves protected these magical woods, but the soil has since turned rancid and the peaceful creatures of the forest are now defiled by evil. Stories speak of a great spirit that dwells amongst the trees, but adventurers who have set foot inside the woods to seek its wisdom have never returned…";
		case StageType.WOLF_TOWER:
			return "Since the decimation of the Wolf Lords, these ancient caverns have been left unattended. Vroll’s taint now permeates the sacred chambers. Mushrooms formerly harvested for food have grown into poisonous predators and hitherto harmless creatures twisted by vile mutations.";
		case StageType.SEWERS:
			return "A sickening plague flows through the tunnels and drains of this vast subterranean labyrinth. To safeguard his citadel from interlopers, Vroll has littered the passageways with deadly contraptions and diseased sentinels.";
		case StageType.OLD_TOWN:
			return "Formerly a bustling market town, now its streets are desolate and deserted. Spectres hold sway here, tethered to the physical world by Lord Vroll’s murderous malice. Rumours tell of armoured apparitions that crush any unsuspecting mortals that stray into their path.";
		case StageType.THE_GREAT_HALL:
			return "Before this time of strife, the Great Hall served as a court of justice where citizens were treated fairly and with respect. Now the grand chambers instead echo with the wail of spectres and the word of law has no place under its desecrated arches.";
		case StageType.CASTLE_BRIDGE:
			return "Guarded by his terrible hordes, this span’s broken walkways and collapsing ramparts serve as Vroll’s last line of defence – beyond stands the bleak edifice of his castle. All who have tried to forge a path to its gates have met with a grisly demise.";
		case StageType.VROLLS_CASTLE:
			return "Once the proud symbol of Chalh’s freedom, the castle’s towering spires now throb and crackle with arcane energies. Chilling tales are told of what lies within its walls, but no hero has yet proven bold enough to breach its fortifications and glean the truth.";
		case StageType.PETRA_WASTE:
			return "When the heart of the last Giant King was pierced, the immense magical energy released petrified everything for miles creating the Petra.  Prolonged exposure has made half-stone mutations of creatures unlucky enough to wander into this wasteland.  They and rock beasts summoned by Lord Vroll make the Petra uninhabitable and impassable.";
		default:
			return string.Empty;
		}
	}
}
