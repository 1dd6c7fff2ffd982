/*
 * Player HUD that finds its sword icon, health bar and mana bar children by name in Initiate, then
 * forwards HP and MP updates to the bars. SetSwordIcon swaps the icon's animator to the override
 * for the given weapon and hides the icon for any other type. DestroyHUD hides every Image and
 * Renderer without destroying them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHUD : GUIElement {

  public PlayerHUD() { }

  public AnimatorOverrideController FireSwordIconAnimatorOverrideController;
  public AnimatorOverrideController IceAxeIconAnimatorOverrideController;
  public AnimatorOverrideController BloodSwordIconAnimatorOverrideController;

  private Image SwordIcon { get; set; }
  private Animator SwordAnimator { get; set; }
  private PlayerManaBar ManaBar { get; set; }
  private PlayerHealthBar HealthBar { get; set; }

  public override void Initiate(UISystem uiSystem) {
    base.Initiate(uiSystem);

    SwordIcon = transform.Find("Sword Icon").GetComponent<Image>();
    // The icon stays hidden until SetSwordIcon picks a weapon that has an animation.
    SwordIcon.enabled = false;
    SwordAnimator = SwordIcon.GetComponent<Animator>();
    HealthBar = transform.Find("Health Bar").GetComponent<PlayerHealthBar>();
    ManaBar = transform.Find("Mana Bar").GetComponent<PlayerManaBar>();
  }

  public void DestroyHUD() {
    // GetComponentsInChildren includes this object's own components, so the HUD's root Image is
    // hidden too.
    foreach (Image image in GetComponentsInChildren<Image>()) {
      if (image) {
        image.enabled = false;
      }
    }

    foreach (Renderer renderer in GetComponentsInChildren<Renderer>()) {
      if (renderer) {
        renderer.enabled = false;
      }
    }
  }

  public void UpdateHealthBar(int HP, int HPMax) {
    HealthBar.UpdateBar(HP, HPMax);
  }

  public void UpdateManaBar(int MP, int MPMax) {
    ManaBar.UpdateBar(MP, MPMax);
  }

public void SetSwordIcon(WeaponType type) {
  AnimatorOverrideController animatorOverrideController;

  switch (type) {
    case WeaponType.FIRE_SWORD:
      animatorOverrideController = FireSwordIconAnimatorOverrideController;
      break;
      case WeaponType.ICE_AXE:
      animatorOverrideController = IceAxeIconAnimatorOverrideController;
      break;
      case WeaponType.BLOOD_SWORD:
      animatorOverrideController = BloodSwordIconAnimatorOverrideController;
      break;
    default:
      animatorOverrideController = null;
      break;
  }

  // An override left unassigned in the inspector is treated the same as an unknown weapon.
  if (animatorOverrideController) {
    SwordAnimator.runtimeAnimatorController = animatorOverrideController;
    SwordAnimator.enabled = true;
    SwordIcon.enabled = true;
  } else {
    SwordAnimator.enabled = false;
    SwordIcon.GetComponent<Image>().enabled = false;
  }
}

}
