/*
 * Full-screen fade overlay built on GUIElement's fades, adding a tint chosen by SetFaderColour, an
 * alpha multiplier, and a loading icon with a caption. When a fade-in ends and
 * DisplayLoadIconAfterFadingIn is set, the icon fades in and ReadyToChangeScene is raised.
 * FadeOutLoadingIcon stops that routine, fades the icon out and then calls the stage's
 * FinaliseLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fader : GUIElement {

	/// <summary>
	/// Coroutines are started and stopped by these names, so they must match the routine method
	/// names exactly.
	/// </summary>
	private const string ROUTINE_FADE_IN_LOADING_ICON = "RoutineFadeInLoadingIcon";
	private const string ROUTINE_FADE_OUT_LOADING_ICON = "RoutineFadeOutLoadingIcon";

	public Fader() { }

	private Vector3 FadeColour { get; set; }
	public bool DisplayLoadIconAfterFadingIn { get; set; }
	public bool ReadyToChangeScene { get; set; }
	private Text FaderText { get; set; }
	private Image LoadIcon { get; set; }
	private Color TextColourDefault { get; set; }
	private Color LoadIconColourDefault { get; set; }
	public float AlphaMult { get; set; }

	public override void Initiate(UISystem uiSystem) {
		base.Initiate(uiSystem);

		LoadIcon = transform.Find("LoadIcon").GetComponent<Image>();
		FaderText = transform.Find("Text").GetComponent<Text>();
		TextColourDefault = FaderText.color;
    LoadIconColourDefault = LoadIcon.color;
    AlphaMult = 1;
    // The icon and caption start fully transparent and keep their default RGB.
    UpdateLoadIcon(0);
    Image = GetComponent<Image>();
	}

  protected override void HasFadedIn() {
    base.HasFadedIn();

		if (DisplayLoadIconAfterFadingIn) {
			FadeInLoadingIcon();
		}
  }

  protected override void UpdateColour(float alpha) {
    // Unlike the base version, the tint comes from FadeColour and the alpha is scaled by
    // AlphaMult. For example, alpha 0.8 with AlphaMult 0.5 gives 0.4.
    Image.color = new Color(FadeColour.x, FadeColour.y, FadeColour.z, alpha * AlphaMult);
  }

  public void SetFaderColour(FaderColourType colourType) {
    switch (colourType) {
      case FaderColourType.BLACK:
        FadeColour = Vector3.zero;
        break;
      case FaderColourType.WHITE:
        FadeColour = new Vector3(1, 1, 1);
        break;
      case FaderColourType.RED:
        FadeColour = new Vector3(1, 0, 0);
        break;
    }
  }

  public void FadeInLoadingIcon() {
    StartCoroutine(ROUTINE_FADE_IN_LOADING_ICON);
  }

  public void FadeOutLoadingIcon() {
    StopCoroutine(ROUTINE_FADE_IN_LOADING_ICON);
    StartCoroutine(ROUTINE_FADE_OUT_LOADING_ICON);
  }

  private IEnumerator RoutineFadeInLoadingIcon() {
    bool fading = true;
    float duration = 0.15f;
    float timer = 0;
    float alpha = 1;

    while (fading) {
      // Each frame adds Stage.FrameCounter / 0.15, clamped to 1. The loop ends on the frame where
      // the clamped timer reaches 1.
      timer += Stage.FrameCounter / duration;
      timer = Mathf.Clamp(timer, 0, 1);

      alpha = Mathf.Lerp(0f, 1f, timer);
      UpdateLoadIcon(alpha);

      if (timer == 1) {
        fading = false;
      }

      yield return null;
    }

		ReadyToChangeScene = true;
  }

  private IEnumerator RoutineFadeOutLoadingIcon() {
    bool fading = true;
    float duration = 0.15f;
    float timer = 0;
    float alpha = 1;

    while (fading) {
      timer += Stage.FrameCounter / duration;
      timer = Mathf.Clamp(timer, 0, 1);

      alpha = Mathf.Lerp(1f, 0f, timer);
      UpdateLoadIcon(alpha);

      if (timer == 1) {
        fading = false;
      }

      yield return null;
    }

    // Loading is finalised only after the icon has fully faded out.
    UISystem.Stage.FinaliseLoading();
  }

  private void UpdateLoadIcon(float alpha) {
    LoadIcon.color = new Color(LoadIconColourDefault.r, LoadIconColourDefault.g, LoadIconColourDefault.b, alpha);
    FaderText.color = new Color(TextColourDefault.r, TextColourDefault.g, TextColourDefault.b, alpha);
  }
}
