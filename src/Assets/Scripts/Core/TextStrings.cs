/*
 * Turns a text label into display text; the enum overload forwards the label's name.
 */
using UnityEngine;

public class TextStrings
{
  public static string GetStringFromLabel(TextLabel thisTextLabel) {
    return GetStringFromLabel(thisTextLabel.ToString());
  }

  public static string GetStringFromLabel(string thisTextLabel) {
    return string.Empty;
  }
}
