/*
 * Label widget that, on Initiate, binds its child Text and its own Image so that base fades affect
 * both.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamepadLabel : GUIElement {

  public GamepadLabel() { }

  public override void Initiate(UISystem uiSystem) {
    base.Initiate(uiSystem);

    Text = transform.Find("Text").GetComponent<Text>();
    Image = gameObject.GetComponent<Image>();
  }

}
