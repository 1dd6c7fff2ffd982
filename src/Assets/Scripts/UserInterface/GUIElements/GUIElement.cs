/*
 * Base for UI widgets. Initiate caches the RectTransform and its starting size and must run before
 * any positioning, scaling or fading. Fades and growth run as coroutines that advance by
 * Stage.FrameCounter / duration each frame. A fade that ends at alpha 0 destroys the object; any
 * other ending calls HasFadedIn, which subclasses extend and which by default invokes
 * CallFunction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIElement : MonoBehaviour {
  public GUIElement() { }

  protected RectTransform RectTransform { get; set; }
  public Button Button { get; set; }
  public Image Image { get; set; }
  public Text Text { get; set; }
  public UISystem UISystem { get; set; }
  public Function CallFunction { get; set; }
  public FunctionInt CallFunctionInt { get; set; }
  public int IntCallId { get; set; }
  public bool IsDisabled { get; set; }
  public Color DefaultColor { get; set; }
  private Vector2 ScaleDefault { get; set; }

  public virtual void Initiate(UISystem uiSystem) {
    UISystem = uiSystem;
    RectTransform = GetComponent<RectTransform>();
    DefaultColor = new Color(1, 1, 1, 1);
    ScaleDefault = RectTransform.sizeDelta;
  }

  public virtual void SetPosition(Vector2 pos) {
    RectTransform.anchoredPosition = pos;
  }

  public void SetRotation(float rotation) {
    RectTransform.transform.localEulerAngles = new Vector3(0f, 0f, rotation);
  }

  /// <summary>
  /// Setting the min and max to the same anchor makes the position an offset from a single point,
  /// with no stretching.
  /// </summary>
  public virtual void SetPositionAndAnchor(Vector2 pos, Vector2 anchor) {
    RectTransform.anchorMin = anchor;
    RectTransform.anchorMax = anchor;
    SetPosition(pos);
  }

  public void SetWidthAndHeight(Vector2 widthAndHeight) {
    RectTransform.sizeDelta = widthAndHeight;
  }

  public virtual void Highlight() { }
  public virtual void UnHighlight() { }
  public virtual bool Select() { return false; }
	public virtual void ShiftOptionAlong(int dir) { }

  public virtual void Disable() {
    IsDisabled = true;
  }

  public virtual void Enable() {
    IsDisabled = false;
  }

  public void Fade(float fromAlpha, float toAlpha, float duration) {
    UpdateColour(fromAlpha);
    if (Text) {
      UpdateTextColour(fromAlpha);
    }
    // Fades are not cancelled, so a second Fade started while one is running leaves both
    // coroutines writing the alpha every frame.
    StartCoroutine(RoutineFade(fromAlpha, toAlpha, duration));
  }

  public void Grow(Vector2 fromScale, Vector2 toScale, float duration) {
    UpdateScale(fromScale);
    StartCoroutine(RoutineScale(fromScale, toScale, duration));
  }

  private void UpdateScale(Vector2 scale) {
    // Scale is relative to the size at Initiate: a default of 100x40 with scale (0.5, 2) gives
    // 50x80.
    RectTransform.sizeDelta = new Vector2(ScaleDefault.x * scale.x, ScaleDefault.y * scale.y);
  }

  private IEnumerator RoutineScale(Vector2 fromScale, Vector2 toScale, float duration) {
    float timer = 0;

    while (timer < 1f) {
      timer += Stage.FrameCounter / duration;
      timer = Mathf.Clamp(timer, 0f, 1f);
      Vector2 scale = Vector2.Lerp(fromScale, toScale, timer);
      UpdateScale(scale);

      yield return null;
    }
  }

  protected virtual void UpdateColour(float alpha) {
    if (Image != null) {
      // The alpha multiplies DefaultColor's own alpha, whereas UpdateTextColour uses the alpha
      // directly.
      Image.color = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, DefaultColor.a * alpha);
    }
  }

  public void AddTextShadow() {
    var shadow = gameObject.AddComponent<Shadow>();
    shadow.effectDistance = new Vector2(1.9f, -1.9f);
    shadow.effectColor = new Color(0, 0, 0, 1);
  }

  private void UpdateTextColour(float alpha) {
        Text.color = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, alpha);
  }

  private IEnumerator RoutineFade(float fromAlpha, float toAlpha, float duration) {
    bool fading = true;
    float alpha = fromAlpha;
    float timer = 0;

    while (fading) {
      timer += Stage.FrameCounter / duration;
      timer = Mathf.Clamp(timer, 0, 1);

      alpha = Mathf.Lerp(fromAlpha, toAlpha, timer);
      UpdateColour(alpha);

      if (Text) {
        UpdateTextColour(alpha);
      }

      if (timer == 1) {
        fading = false;
      }
      yield return null;
    }

    // This is an exact float comparison: only a target of exactly 0 destroys the object, and a
    // target such as 0.01 ends in HasFadedIn.
    if (toAlpha == 0) {
      Destroy(gameObject);
    } else {
      HasFadedIn();
    }
  }

  protected virtual void HasFadedIn() {
    if (CallFunction != null) {
      CallFunction();
    }
  }

  public void SetTextToBright() {
    DefaultColor = new Color(1, 47 / 255f, 47 / 255f, 1);
    Text.color = DefaultColor;
  }

  public void SetImageToBright() {
    DefaultColor = new Color(1, 47 / 255f, 47 / 255f, 1);
    Image.color = DefaultColor;
  }

	public void StartCreditsScroll(bool isWhite) {
		StartCoroutine(CreditsScroll());
		if (isWhite) {
			DefaultColor = Color.white;
		} else {
			SetTextToBright();
		}
		SetPosition(new Vector2(0, -60));
		Fade(0, 1, 1.25f);
	}

  private IEnumerator CreditsScroll() {
    float scrollSpeed = 17.5f;
    bool startedFading = false;

    while (true) {
      // Moves 17.5 units per second of Time.deltaTime, unlike the fades, which use
      // Stage.FrameCounter. Starting from y -60, it reaches 100 after 160 units, about 9 seconds.
      float yPos = (RectTransform.anchoredPosition.y + (scrollSpeed * Time.deltaTime));
      SetPosition(new Vector2(RectTransform.anchoredPosition.x, yPos));

      // The fade-out starts only once, and reaching alpha 0 destroys the object, which also ends
      // this otherwise endless loop.
      if (!startedFading && yPos > 100f) {
        startedFading = true;
        Fade(1, 0, 1.5f);
      }

      yield return null;
    }
  }


}
