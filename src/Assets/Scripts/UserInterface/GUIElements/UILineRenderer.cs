using UnityEngine;

public class UILineRenderer : MonoBehaviour {

  public UILineRenderer() { }

  // The line's corners, in the parent's space
  public Vector2[] Points { get; set; }
}
