/*
 * Inspector-set data: a key, a gamepad input type, and line directions with their lengths.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamepadButton : MonoBehaviour {
  public UnityEngine.KeyCode KeyCode;
  public GamepadInputType GamepadInputType;
  public UILineDirectionType[] UILineDirection;
	public float[] LineLengths;
}
