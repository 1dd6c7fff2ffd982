/*
 * Builds the sound menu with SFX and Music volume selectors of eleven entries, 0 to 10, whose
 * chosen index is passed to the Stage volume handlers. Each selector is then set to the sound
 * player's current integer volume.
 */
using UnityEngine;

public class MenuSound : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.SOUND; }}
	
	public override void CreateMenu()
	{
		base.CreateMenu();

		Vector2 nenuPos = new Vector2(0, 60f);
		
		if (Stage.SceneType == SceneType.TITLE)
		{
			nenuPos = new Vector2(0, 5f);
		}

		Vector2 arrowOptionPos = new Vector2(100, 0);
		float arrowOptionLength = 40f;
		MenuOption sfxSlider = CreateMenuOption("SFX Volume", MenuPanel.transform, nenuPos, AnchorMiddle, null);
		sfxSlider.ChangeIntoArrowOption(arrowOptionLength, arrowOptionPos);
		nenuPos += MenuOptionSpacing * 1.5f;

		MenuOption musicSlider = CreateMenuOption("Music Volume", MenuPanel.transform, nenuPos, AnchorMiddle, null);
		musicSlider.ChangeIntoArrowOption(arrowOptionLength, arrowOptionPos);

		// The label equals the index, so selecting "7" passes 7 to the volume handler.
		for (int i = 0; i < 11; i++)
		{
			string str = i.ToString();
			sfxSlider.AddArrowOption(str, new FunctionInt(Stage.ArrowOption_SFXVolume));
			musicSlider.AddArrowOption(str, new FunctionInt(Stage.ArrowOption_MusicVolume));
		}

		sfxSlider.SetArrowOptionCurrent(Stage.SoundPlayer.SFXVolumeInt);
		musicSlider.SetArrowOptionCurrent(Stage.SoundPlayer.MusicVolumeInt);

		nenuPos += MenuOptionSpacing * 1.5f;
		// Resets x to 0 so that Back stays centred even if the spacing vector has a horizontal
		// part.
		nenuPos = new Vector2(0, nenuPos.y);
		CreateMenuOption("Back", MenuPanel.transform, nenuPos, AnchorMiddle, UISystem.CreateOptionsMenu);
	}
}
