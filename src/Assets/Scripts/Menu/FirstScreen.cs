/*
 * Shows a two-page notice and then leaves for the title scene. Each page shows its description 0.3
 * seconds after being requested, then a continue prompt 0.3 seconds later. Only after that is key
 * input accepted. A key press fades out and destroys both texts; the first press requests page 1,
 * the second fades to the title scene. ButtonPressed is the shared gate that blocks input until
 * both texts exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FirstScreen : MonoBehaviour
{
	const float TextFadeDuration = 0.25f;

	Stage Stage { get; set; }
	UISystem UISystem { get; set; }
	bool ButtonPressed { get; set; }
	GUIElement DescriptionText { get; set; }
	GUIElement ContinueText { get; set; }
	int State { get; set; }

	/////////////////

	void Awake() 
	{
		Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		StartCoroutine(TextAppearDelay(0));
		// Starting blocked means Update cannot call Fade on texts that do not exist yet.
		ButtonPressed = true;
	}

	IEnumerator TextAppearDelay(int page) 
	{
		yield return new WaitForSeconds(0.3f);

		string str = null;
		if (page == 0)
		{
			// UISystem is cached only on page 0, and page 1 reuses it.
			UISystem = Stage.UISystem;
			str = "Thank you for buying Slain! - if you were familiar with the development of our title, we had a little trouble close to launch and were forced to ship Slain! in a state we were not happy with.\nPurchasing the game now is helping us finish development to get the game to our initial vision, so thank you very much.\n\nPatch 1 has already been released and 1.5 is on its way with 2 coming within 6 weeks.\nOf course, please refund if you would like to wait for the final product (we will be doing another 10% sale around the time of Patch 2 release) but your custom now is greatly helping us finish this title ASAP! - Thanks";
		}
		else
		{
			str = "What to expect in Patch 2:\n\n- New stage: The Petra Forest.\n- Climactic battle against Vroll.\n- New combat mechanics including a charge up attack.\n- Improved boss and enemy AI.\n- New sound effects and improved sound balance.\n- Improved animations and visuals.\n- Improved level design.\n- Full Steam achievements list.";
		}

		DescriptionText = UISystem.CreateText(str, UISystem.transform, new Vector2(0.0f, 57.9f), new Vector2(0.5f, 0.5f));
		// The 600 width bounds the wrapping enabled below, so long lines break inside that width.
		DescriptionText.SetWidthAndHeight(new Vector2(600.0f, 6.0f));

		DescriptionText.Text.fontSize = 18;
		DescriptionText.Text.alignment = TextAnchor.MiddleLeft;


		DescriptionText.Text.horizontalOverflow = HorizontalWrapMode.Wrap;
		AddShadow(DescriptionText);
		DescriptionText.Fade(0, 1, TextFadeDuration);
		StartCoroutine(ContinueTextAppearDelay());
	}

	IEnumerator ContinueTextAppearDelay()
	{
		yield return new WaitForSeconds(0.3f);

		string str = "Press any key to continue";
		if (Stage.InputManager.JoystickConnected)
		{
			str = "Press any button to continue";
		}

		ContinueText = UISystem.CreateText(str, UISystem.transform, new Vector2(0.0f, -133.6f), new Vector2(0.5f, 0.5f));

		ContinueText.Text.fontSize = 22;
		AddShadow(ContinueText);
		ContinueText.Fade(0, 1, TextFadeDuration);
		// Input reopens only here, after both the description and the prompt exist.
		ButtonPressed = false;
	}

	void Update() 
	{
		if (!ButtonPressed && Input.anyKeyDown) 
		{
			ButtonPressed = true;
			
			Stage.SoundPlayer.PlaySound(SoundIdentifier.UI_MenuSelect);
			DescriptionText.Fade(1, 0, TextFadeDuration);
			ContinueText.Fade(1, 0, TextFadeDuration);
			// The destroy waits for the 0.25-second fade so the fade-out can finish first.
			GameObject.Destroy(DescriptionText.gameObject, TextFadeDuration);
			GameObject.Destroy(ContinueText.gameObject, TextFadeDuration);

			if (State == 0)
			{
				// The new page appears after 0.3 seconds, later than the 0.25-second destroy, so
				// old and new texts never overlap.
				StartCoroutine(TextAppearDelay(1));
				State = 1;
			}
			else
			{
				// ButtonPressed stays true, so further presses are ignored during the fade out.
				Stage.FadeOutToScene(Constants.Scenes.Title, false, 0.6f, false);
			}
		}
	}

	void AddShadow(GUIElement text) 
	{
		// Besides the shadow, this sets the text's default colour.
		text.DefaultColor = new Color(0.761f, 0.949f, 0.91f, 1);

		Shadow textShadow = text.gameObject.AddComponent(typeof(Shadow)) as Shadow;
		// The shadow is offset 2 units right and 2 units down.
		textShadow.effectDistance = new Vector2(2.0f, -2.0f);
	}
}
