/*
 * A menu arrow that nudges outward and stretches briefly when activated, then snaps back. Initiate
 * and SetPositionAndAnchor record the resting scale and position. Flip mirrors the arrow and
 * reverses its nudge direction. Activate restarts a short coroutine that restores the recorded
 * values.
 */
using System.Collections;
using UnityEngine;

public class MenuArrow : GUIElement
{
    [SerializeField] private Color HighlightColour;

    /// <summary>
    /// Starts at 1 and becomes -1 after Flip; it multiplies the 7.5 nudge, so a flipped arrow moves
    /// left.
    /// </summary>
    private int DirFacing { get; set; }

    private Color DefaultColour;
    private Vector2 RecordedPosition { get; set; }
    private Vector3 RecordedScale { get; set; }

    private const string ROUTINE_ACTIVATE = "RoutineActivate";

    public override void Initiate(UISystem uiSystem)
    {
        base.Initiate(uiSystem);
        Image = gameObject.GetComponent<UnityEngine.UI.Image>();
        DefaultColour = Image.color;
        RecordedScale = transform.localScale;

        DirFacing = 1;
    }

    public override void SetPositionAndAnchor(Vector2 pos, Vector2 anchor)
    {
        base.SetPositionAndAnchor(pos, anchor);
        RecordedPosition = pos;
    }

    public void Flip()
    {
        // Y and Z are forced to 1 rather than kept; RecordedScale is re-read afterwards so later
        // resets keep the mirror.
        transform.localScale = new Vector3(transform.localScale.x * -1.0f, 1.0f, 1.0f);
        RecordedScale = transform.localScale;
        DirFacing = -1;
    }

    public void Activate()
    {
        // Stopping first means a repeat press restarts the 0.1 countdown rather than leaving an
        // earlier routine running alongside it.
        StopCoroutine(ROUTINE_ACTIVATE);
        // Offsets are taken from the recorded resting values, not the current ones, so rapid
        // presses do not accumulate drift.
        RectTransform.anchoredPosition = RecordedPosition + new Vector2(7.5f * DirFacing, 0.0f);
        transform.localScale = new Vector3(RecordedScale.x * 1.3f, RecordedScale.y, RecordedScale.z);
        StartCoroutine(ROUTINE_ACTIVATE);
    }

    private IEnumerator RoutineActivate()
    {
        float counter = 0.0f;

        while (counter < 0.1f)
        {
            counter += Stage.FrameCounter;
            yield return null;
        }

        ResetPositionAndScale();
    }

    private void ResetPositionAndScale()
    {
        RectTransform.anchoredPosition = RecordedPosition;
        transform.localScale = RecordedScale;
    }
}
