/*
 * Shows the talisman with the pieces already recorded in CurrentGameData, and plays a short
 * sequence for a newly gained piece: fade in, reveal it, return control to the stage, then fade
 * out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TalismanUI : GUIElement {

  private const int PieceCount = 5;
  private const float FadeDuration = 0.4f;
  private const float PieceAppearDelay = 0.5f;
  private const float ShowDuration = 1.75f;

  public TalismanUI() { }

  private Image[] Pieces { get; set; }

  public override void Initiate(UISystem uiSystem) {
    base.Initiate(uiSystem);

    Image = GetComponent<Image>();

    bool[] collected = new bool[PieceCount] {
      CurrentGameData.HasTalismanPiece1,
      CurrentGameData.HasTalismanPiece2,
      CurrentGameData.HasTalismanPiece3,
      CurrentGameData.HasTalismanPiece4,
      CurrentGameData.HasTalismanPiece5
    };

    Pieces = new Image[PieceCount];
    for (int i = 0; i < PieceCount; i++) {
      // Children are found by name, so Pieces[0] is "Piece 1" and GainPiece takes a zero-based
      // index.
      Pieces[i] = transform.Find("Piece " + (i + 1)).GetComponent<Image>();
      Pieces[i].enabled = collected[i];
    }
  }

  // Shows the talisman, sets the new piece into it, then hands control back to the stage
  public void GainPiece(int piece) {
    // The piece is hidden first so that it appears only partway through the sequence, even if it
    // is already recorded as collected.
    Pieces[piece].enabled = false;
    StartCoroutine(RoutineGainPiece(piece));
  }

  private IEnumerator RoutineGainPiece(int piece) {
    Fade(0, 1, FadeDuration);
    // The piece appears 0.9 s after the fade-in starts (a 0.4 s fade plus 0.5 s) and stays for
    // 1.75 s before control returns.
    yield return StartCoroutine(RoutineWait(FadeDuration + PieceAppearDelay));

    Pieces[piece].enabled = true;
    yield return StartCoroutine(RoutineWait(ShowDuration));

    UISystem.Stage.TalismanCutsceneFinished();
    Fade(1, 0, FadeDuration);
  }

  private IEnumerator RoutineWait(float duration) {
    float counter = 0;
    while (counter < duration) {
      counter += Stage.FrameCounter;
      yield return null;
    }
  }

  protected override void UpdateColour(float alpha) {
    base.UpdateColour(alpha);

    // Pieces follow the same alpha, so a hidden piece already has the current alpha when it is
    // enabled.
    foreach (Image piece in Pieces) {
      piece.color = new Color(1, 1, 1, alpha);
    }
  }
}
