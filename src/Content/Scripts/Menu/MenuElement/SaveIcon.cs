/*
 * Makes the save icon's image visible: alpha starts at 0 and Fade(0, 1, 0.4f) brings it up. A
 * coroutine then adds Stage.FrameCounter each frame until 1.9 is reached, and calls Fade(1, 0,
 * 0.65f).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SaveIcon : GUIElement
{
	public override void Initiate(UISystem uiSystem)
	{
		base.Initiate(uiSystem);
		Image = gameObject.GetComponent<Image>();
		UpdateColour(0);
		
		Fade(0, 1, 0.4f);
		
		StartCoroutine(FadeOutDelay());
	}

	protected override void UpdateColour(float alpha)
	{
		Image.color = new Color(1f, 1f, 1f, alpha);
	}

	private IEnumerator FadeOutDelay()
	{
		float counter = 0;
		
		while (counter < 1.9f)
		{
			counter += Stage.FrameCounter;
			yield return null;
		}
		
		Fade(1, 0, 0.65f);
	}
}
