/*
 * Shows health as an x scale from 0 to 12, so HP 5 of 10 gives 6. An HPMax of zero or less gives
 * 0.
 */
using UnityEngine;

public class PlayerHealthBar : MonoBehaviour {
  private const float MAX_SCALE_X = 12f;

  public PlayerHealthBar() { }

  public void UpdateBar(int HP, int HPMax) {
    float scaleX;

    if (HPMax > 0) {
      scaleX = Mathf.Clamp(MAX_SCALE_X * (HP / (HPMax * 1f)), 0f, MAX_SCALE_X);
    } else {
      scaleX = 0;
    }

    if (scaleX != transform.localScale.x) {
      transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
    }
  }
}
