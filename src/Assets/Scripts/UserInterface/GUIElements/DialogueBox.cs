/*
 * Drives an on-screen dialogue panel. Initiate finds the child icons, text and backdrop by name
 * and hides them. Show and HideDialogueBox then animate the backdrop's height with a coroutine,
 * stopping any running coroutine first so a new animation replaces an unfinished one. Hiding
 * deactivates the backdrop only after the shrink completes. Initiate must run before the other
 * methods, since they use the fields it fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBox : GUIElement {

  private const float BoxAppearDuration = 0.2f;
  private const float BoxScaleX = 0.9f;
  private const float BoxScaleY = 0.9f;

  public DialogueBox() { }

  private Image LeftIcon { get; set; }
  private Image RightIcon { get; set; }
  private RectTransform DialogueBackdropRectTransform { get; set; }

public bool IsActive { get; set; }

  public override void Initiate(UISystem uiSystem) {
    base.Initiate(uiSystem);

    // Child names must match exactly; if a child is missing, Find returns null and the
    // GetComponent call throws.
    LeftIcon = transform.Find("Left Icon").GetComponent<Image>();
    RightIcon = transform.Find("Right Icon").GetComponent<Image>();
    Text = transform.Find("Text").GetComponent<Text>();
    Image = transform.Find("Dialogue Backdrop").GetComponent<Image>();
    DialogueBackdropRectTransform = Image.GetComponent<RectTransform>();

    Image.gameObject.SetActive(false);
    RightIcon.gameObject.SetActive(false);
    LeftIcon.gameObject.SetActive(false);

    SetPosition(new Vector2(0, 40));
  }

  public void SetTextColour(Color newColour) {
    Text.color = newColour;
  }

  public void SetLeftPortraitSprite(Sprite sprite) {
    ShowLeftPortrait();
    LeftIcon.sprite = sprite;
  }

  public void SetRightPortraitSprite(Sprite sprite) {
    ShowRightPortrait();
    RightIcon.sprite = sprite;
  }

	public void ShowLeftPortrait() {
    LeftIcon.gameObject.SetActive(true);
	}
	public void HideLeftPortrait() {
    LeftIcon.gameObject.SetActive(false);
	}

	public void ShowRightPortrait() {
    RightIcon.gameObject.SetActive(true);
	}
	public void HideRightPortrait() {
    RightIcon.gameObject.SetActive(false);
	}

  public void HideDialogueBox() {
    IsActive = false;
    RightIcon.gameObject.SetActive(false);
    LeftIcon.gameObject.SetActive(false);
    StopAllCoroutines();
    StartCoroutine(RoutineBoxScale(0));
  }

  public void ShowDialogueBox() {
    IsActive = true;
    Image.gameObject.SetActive(true);
    // Collapses the backdrop first so the grow animation starts from zero height.
    UpdateScale(0);
    StopAllCoroutines();
    StartCoroutine(RoutineBoxScale(1));
  }

  public void ShowText() {
  }

  public void HideText() {
    SetTextColour(Color.white);
    Text.text = string.Empty;
  }

  private IEnumerator RoutineBoxScale(float scaleTarget) {

    float scaleStart = 0;
    // The start value is inferred from the target: a target below 0.5 animates from 1, any other
    // from 0, so 0 and 1 are the expected targets.
    if (scaleTarget < 0.5f) {
      scaleStart = 1;
    }

    float timer = 0;
    while (timer < 1f) {
      // Timer is normalized progress: with the 0.2 s duration at 60 fps, each frame adds about
      // 0.083, so the animation takes about 12 frames.
      timer += Time.deltaTime / BoxAppearDuration;
      timer = Mathf.Clamp(timer, 0f, 1f);
      float scale = Mathf.Lerp(scaleStart, scaleTarget, timer);
      UpdateScale(scale);

      yield return null;
    }

    if (scaleTarget == 0) {
      Image.gameObject.SetActive(false);
    }
  }

  private void UpdateScale(float scale) {
    // Only Y follows the animation; X stays at BoxScaleX, so the box opens vertically.
    DialogueBackdropRectTransform.transform.localScale = new Vector3(BoxScaleX, BoxScaleY * scale, 1);
  }
}
