/*
 * Fills the attached Text from TextStrings for the chosen label on Awake, and again whenever
 * UpdateTextComponents is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalisedText : MonoBehaviour {
  public TextLabel ThisTextLabel;
  Text textComponent = null; 

	void Awake () {
		textComponent = GetComponent<Text>();

		UpdateTextComponents();
	}

  public void UpdateTextComponents() {
    if (textComponent) {
      textComponent.text = TextStrings.GetStringFromLabel(ThisTextLabel);
    }
  }
}
