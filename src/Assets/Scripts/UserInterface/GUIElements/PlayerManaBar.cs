using UnityEngine;

public class PlayerManaBar : MonoBehaviour {
  private const float MAX_SCALE_X = 12f;

	public PlayerManaBar() { }

  public void UpdateBar(int MP, int MPMax) {
    float scaleX;

    if (MPMax > 0) {
      scaleX = Mathf.Clamp(MAX_SCALE_X * (MP / (MPMax * 1f)), 0f, MAX_SCALE_X);
    } else {
      scaleX = 0;
    }

    if (scaleX != transform.localScale.x) {
      transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
    }
  }
}
