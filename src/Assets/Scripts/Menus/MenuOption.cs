/*
 * A menu text entry that can be confirmed, or turned into a left/right cycling option. Highlight
 * and UnHighlight scale and recolour it. Select fades the text from white to the highlight colour
 * and only then invokes the stored callbacks. ChangeIntoArrowOption must run before AddArrowOption
 * or ShiftOptionAlong, because it creates the value text, both arrows and the lists they fill.
 * Cycling wraps the index and calls the callback registered for the new entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuOption : GUIElement
{
    [SerializeField] private Color HighlightColour;

    private MenuArrow ArrowLeft { get; set; }
    private MenuArrow ArrowRight { get; set; }
    private MenuText ArrowText { get; set; }
    private List<string> ArrowStrList { get; set; }
    private List<FunctionInt> ArrowFunctionList { get; set; }
    private bool IsArrowOption { get; set; }
    public int ArrowOptionCurrent { get; set; }
    public bool IsSelectable { get; set; }

    private const float ArrowTextOffsetY = -34.0f;

    private Color DefaultColour;

    public override void Initiate(UISystem uiSystem)
    {
        base.Initiate(uiSystem);
        Text = gameObject.GetComponent<UnityEngine.UI.Text>();
        IsSelectable = true;
        DefaultColour = Text.color;
        AddTextShadow();
    }

    public override void Highlight()
    {
        transform.localScale = new Vector3(1.125f, 1.125f, 1.0f);
        Text.color = HighlightColour;

        if (ArrowText != null)
        {
            ArrowText.Text.color = HighlightColour;
        }
    }

    public override void UnHighlight()
    {
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // A disabled option keeps the grey set by Disable instead of reverting to its default
        // colour.
        if (IsDisabled == false)
        {
            Text.color = DefaultColour;

            if (ArrowText != null)
            {
                ArrowText.Text.color = DefaultColour;
            }
        }
    }

    public override bool Select()
    {
        if (IsSelectable == true)
        {
            // Returns true at once; the callbacks fire only after the fade finishes.
            StartCoroutine(RoutineSelect());
            return true;
        }

        return false;
    }

    private IEnumerator RoutineSelect()
    {
        Color startColour = Color.white;
        Color targetColour = HighlightColour;

        float timer = 0.0f;
        float duration = 0.3f;

        while (timer < 1.0f)
        {
            // Dividing by duration normalises timer to the 0–1 range; with a FrameCounter step of
            // 0.1 per frame it reaches 1 after three frames. The clamp makes the final Lerp land
            // exactly on the target colour.
            timer += Stage.FrameCounter / duration;
            timer = Mathf.Clamp(timer, 0.0f, 1.0f);
            Text.color = Color.Lerp(startColour, targetColour, timer);

            yield return null;
        }

        if (CallFunction != null)
        {
            CallFunction();
        }

        if (CallFunctionInt != null)
        {
            CallFunctionInt(IntCallId);
        }
    }

    public void ChangeIntoArrowOption(float arrowSpacing, Vector2 optionOffset)
    {
        IsArrowOption = true;
        // An arrow option is changed with left/right, so confirming it is refused and Select
        // returns false.
        IsSelectable = false;
        Text.alignment = TextAnchor.MiddleRight;

        GUIElement element = UISystem.CreateGUIElement(
            UISystem.MenuTextObj, transform, optionOffset, new Vector2(0.5f, 0.5f));
        ArrowText = element.GetComponent<MenuText>();

        // The arrows sit arrowSpacing units either side of the value text, raised by 3.
        Vector2[] pos = new Vector2[2]
        {
            optionOffset + new Vector2(-arrowSpacing, 3.0f),
            optionOffset + new Vector2(arrowSpacing, 3.0f)
        };

        for (int i = 0; i < 2; ++i)
        {
            GUIElement e = UISystem.CreateGUIElement(
                UISystem.MenuArrowObj, transform, pos[i], new Vector2(0.5f, 0.5f));

            if (i == 0)
            {
                ArrowLeft = e.GetComponent<MenuArrow>();
            }
            else
            {
                ArrowRight = e.GetComponent<MenuArrow>();
            }
        }

        // The left arrow is mirrored so it points outward and its Activate nudge moves left.
        ArrowLeft.Flip();

        ArrowStrList = new List<string>();
        ArrowFunctionList = new List<FunctionInt>();
    }

    public override void ShiftOptionAlong(int dir)
    {
        // With no entries added, presses are ignored, so the list is never indexed while empty.
        if (IsArrowOption == true && ArrowStrList.Count > 0)
        {
            SetArrowOptionCurrent(ArrowOptionCurrent + dir);
 
            UISystem.SoundPlayer.PlaySound(
                SoundIdentifier.UI_MenuSide);

            // Any dir other than 1, such as -1, animates the left arrow.
            if (dir == 1)
            {
                ArrowRight.Activate();
            }
            else
            {
                ArrowLeft.Activate();
            }
        }
    }

    public void SetArrowOptionCurrent(int option)
    {
        ArrowOptionCurrent = option;

        // Wraps instead of clamping: with 3 entries, -1 becomes 2 and 3 becomes 0; any larger
        // value also becomes 0.
        if (ArrowOptionCurrent < 0)
        {
            ArrowOptionCurrent = ArrowStrList.Count - 1;
        }
        else if (ArrowOptionCurrent > ArrowStrList.Count - 1)
        {
            ArrowOptionCurrent = 0;
        }

        ArrowText.Text.text = ArrowStrList[ArrowOptionCurrent];
        // Runs the chosen entry's callback with its index, so setting the current value also
        // applies it.
        ArrowFunctionList[ArrowOptionCurrent](ArrowOptionCurrent);
    }

    public void AddArrowOption(string str, FunctionInt callFunction)
    {
        ArrowStrList.Add(str);
        ArrowFunctionList.Add(callFunction);
    }

    public override void Disable()
    {
        base.Disable();
        float colourValue = 0.35f;
        Text.color = new Color(colourValue, colourValue, colourValue, 1.0f);
    }

    public override void Enable()
    {
        base.Enable();
        Text.color = DefaultColour;
    }
}
