/*
 * Tracks whether any staggered enemy is inside a trigger box and exposes the result as
 * IsOverlappingStaggeredFoe. Initiate must run before anything else, because it creates the list,
 * sizes the box and places it. The trigger callbacks add enemies while they are staggered and
 * remove them when they recover or leave. LateUpdate drops dead foes that are not ready for a
 * final blow, sets the flag from whoever remains, and moves the box to follow the parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaggerDetector : MonoBehaviour {
  public bool IsOverlappingStaggeredFoe;

  public void Initiate(Character parent, Vector2 offset, Vector2 size) {
    // First Initiate the list of foes who can be staggered:
    StaggeredFoes = new List<Character>();

    Parent = parent;
    Collider = GetComponent<BoxCollider2D>();
    Collider.size = size;
    Offset = offset;

    UpdatePosition();
  }

  private Character Parent { get; set; }
  private BoxCollider2D Collider { get; set; }
  private Vector2 Offset { get; set; }
  private List<Character> StaggeredFoes { get; set; }

  private void LateUpdate() {
    if (StaggeredFoes.Count > 0) {
      // Check which foes should be removed from the list:
      List<Character> stFoesToRemove = new List<Character>();
      // Removals are collected first and applied after the loop, because removing from a List
      // while enumerating it throws.
      foreach (Character sf in StaggeredFoes) {
        // Firstly, remove sf if they're dead!
        if (sf.IsDead && !sf.ReadyForFinalBlow) {
          stFoesToRemove.Add(sf);
        }
      }

      // Remove the foes which should be removed from the list:
      if (stFoesToRemove.Count > 0) {
        foreach (Character f in stFoesToRemove) {
          StaggeredFoes.Remove(f);
        }
      }

      if (StaggeredFoes.Count > 0) {
        IsOverlappingStaggeredFoe = true;
      } else {
        IsOverlappingStaggeredFoe = false;
      }
    } else {
      IsOverlappingStaggeredFoe = false;
    }

    UpdatePosition();
  }

  private void UpdatePosition() {
    // Offset.x is mirrored by facing direction: an offset of (0.5, 0.2) with facing -1 places the
    // box 0.5 left of and 0.2 above the parent.
    var xOffset = Parent.CharacterAnimation.FacingDir * Offset.x;
    transform.position = 
        Parent.Position + new Vector2(xOffset, Offset.y);
  }

  public void ClearList() {
    StaggeredFoes.Clear();
  }

  private void OnTriggerStay2D(Collider2D col) {
    if (col.GetComponent<Character>() && col.gameObject.tag == "Enemy") {
      Character c = col.GetComponent<Character>();
      if (c.Staggered) {
        if (!StaggeredFoes.Contains(c)) {
          StaggeredFoes.Add(c);
        }
      } else if (StaggeredFoes.Contains(c)) {
        StaggeredFoes.Remove(c);
      }
    }
  }

  private void OnTriggerExit2D(Collider2D col) {
    if (col.GetComponent<Character>() && col.gameObject.tag == "Enemy") {
      Character c = col.GetComponent<Character>();
      if (StaggeredFoes.Contains(c)) {
        StaggeredFoes.Remove(c);
      }
    }
  }
}
