/*
 * Drives the player's weapon look. SetWeapon updates the HUD icon, plays an extinguish sound for
 * the outgoing fire sword and records the new type. It then fades or snaps the glow sprite and
 * player light to that weapon's colour and intensity, and switches the matching particle system on
 * or off. Initiate must run first, because it finds the child renderer, light and particle systems
 * by name and captures the steel sword's starting look. CurrentEffectType is the state every
 * switch reads, and IsChanging is true while a fade is running.
 */
using UnityEngine;
using System.Collections;

public class SwordEffect : MonoBehaviour
{
    /// <summary>
    /// The fade is both started and stopped through this name, because Unity's StopCoroutine with a
    /// string only stops coroutines that were started with the same string.
    /// </summary>
    const string ROUTINE_CHANGE_WEAPON = "RoutineChangeWeapon";

    public UnityEngine.Animator PlayerAnimator;

    // Attributes
    const float ChangeDuration = 0.2f;

    [Header("Steel Sword")]
    public Color SteelSwordGlowColor;
    /// <summary>
    /// When Initiate runs to the end, it replaces this inspector value with the light's intensity
    /// at startup, so the steel sword returns to the scene's starting lighting.
    /// </summary>
    public float SteelSwordLightIntensity;
    public float FireSwordLightIntensity = 1.0f;
    public float IceSwordLightIntensity = 1.0f;

    // Weapons
    public Light PlayerLight { get; set; }
    private WeaponType CurrentEffectType { get; set; }
    private SpriteRenderer SwordGlow { get; set; }

    [Header("Fire Sword")]
    public AnimatorOverrideController FireSwordAnimator;
    public Color FireSpriteColor;
    public Color FireSwordGlowColor;

    [Header("Ice Axe")]
    public AnimatorOverrideController IceSwordAnimator;
    public Color IceSpriteColor;
    public Color IceSwordGlowColor;

    // Components
    public PlayerHUD PlayerHUDComponent { get; set; }

    // PTFX
    ParticleSystem FireSwordPTFX { get; set; }
    ParticleSystem IceSwordPTFXObject { get; set; }

    // Properties
    public bool IsChanging { get; set; }
    
    // Objects
    SoundPlayer SoundPlayer { get; set; }

    #region Start

    // Called in Character State Change
    public void Initiate(SoundPlayer soundPlayer)
    {
        SoundPlayer = soundPlayer;
        SwordGlow = transform.Find("swordglow").GetComponent<SpriteRenderer>();
        PlayerLight = transform.Find("player_lite").GetComponent<Light>();

        FireSwordPTFX = transform.Find("firesword_PTFX").GetComponent<ParticleSystem>();
        IceSwordPTFXObject = transform.Find("ICEsword_PTFX 1").GetComponent<ParticleSystem>();

        // A missing animator disables the object and returns before the HUD lookup and the steel
        // snapshot. SetEffectIcon then finds no HUD, and the steel values keep their inspector
        // settings.
        if (!PlayerAnimator)
        {
            gameObject.SetActive(false);
            return;
        }

        PlayerHUDComponent = GameObject.FindGameObjectWithTag("Player HUD").GetComponent<PlayerHUD>();

        GetPlayerLightInitialState();
    }

    /// <summary>
    /// Records the current glow colour and light intensity as the steel sword look, so it must run
    /// before any fade or snap changes them.
    /// </summary>
    void GetPlayerLightInitialState()
    {
        SteelSwordGlowColor = SwordGlow.color;
        SteelSwordLightIntensity = PlayerLight.intensity;
    }


    /// <summary>
    /// Only the fire sword and ice axe have override controllers; the steel sword and any other
    /// type get null.
    /// </summary>
    public AnimatorOverrideController GetEffectAnimator()
    {
        switch (CurrentEffectType)
        {
            case WeaponType.FIRE_SWORD: return FireSwordAnimator;
            case WeaponType.ICE_AXE: return IceSwordAnimator;
        }
        return null;
    }

    #endregion

    #region Set Effect States

    /// <summary>
    /// Called by Player Character
    /// </summary>
    /// <param name="weaponType"></param>
    public void SetWeapon(WeaponType weaponType, bool immediateSwitch)
    {
        SetEffectIcon(weaponType);

        // Runs before CurrentEffectType is overwritten, so it sees the outgoing weapon. Leaving
        // the fire sword, even for the fire sword again, plays the extinguish sound.
        PlayEffectStopSound();

        CurrentEffectType = weaponType;

        // Smooth change weapon colourings
        if (!immediateSwitch)
        {
            IsChanging = true;

            // Stopping first means a switch made during a fade restarts from the current light and
            // glow values, so two fades never write at once.
            StopCoroutine(ROUTINE_CHANGE_WEAPON);
            StartCoroutine(ROUTINE_CHANGE_WEAPON);
        }
        else
        {
            IsChanging = false;

            // Cancels any running fade so it cannot overwrite the snapped values on a later frame.
            StopCoroutine(ROUTINE_CHANGE_WEAPON);

            SetSwordGlowColor();
        }


        // Show PTFX
        SetParticlesForWeapon();
    }

    void SetParticlesForWeapon()
    {
        // Each elemental weapon plays exactly one effect; for an unlisted type both systems are
        // left as they were.
        switch (CurrentEffectType)
        {
            case WeaponType.SWORD:
                FireSwordPTFX.Stop();
                IceSwordPTFXObject.Stop();
            break;
            case WeaponType.FIRE_SWORD:
                FireSwordPTFX.Play();
                IceSwordPTFXObject.Stop();
            break;
            case WeaponType.ICE_AXE:
                FireSwordPTFX.Stop();
                IceSwordPTFXObject.Play();
            break;
        }
    }


    IEnumerator RoutineChangeWeapon()
    {
        float timer = 0.0f;

        // The fade starts from the live values, so an interrupted fade continues smoothly. An
        // unlisted type fades to zero intensity and a clear colour.
        float intensityStart = PlayerLight.intensity;
        float intensityEnd = 0.0f;

        var glowColourStart = SwordGlow.color;
        var glowColourEnd = Color.clear;

        switch (CurrentEffectType)
        {
            case WeaponType.SWORD:
                intensityEnd = SteelSwordLightIntensity;
                glowColourEnd = SteelSwordGlowColor;
                break;
            case WeaponType.FIRE_SWORD:
                intensityEnd = FireSwordLightIntensity;
                glowColourEnd = FireSwordGlowColor;
                break;
            case WeaponType.ICE_AXE:
                intensityEnd = IceSwordLightIntensity;
                glowColourEnd = IceSwordGlowColor;
                break;
        }

        while (timer < 1.0f)
        {
            // The timer grows by deltaTime / 0.2 and is clamped at 1. At 60 fps each frame adds
            // about 0.083, so the fade ends after roughly 12 frames, exactly on the target values.
            timer = Mathf.MoveTowards(timer, 1.0f, Time.deltaTime / ChangeDuration);

            float intensity = Mathf.Lerp(intensityStart, intensityEnd, timer);
            Color colour = Color.Lerp(glowColourStart, glowColourEnd, timer);

            PlayerLight.intensity = intensity;
            // The light is tinted with the same colour as the glow sprite.
            PlayerLight.color = colour;
            SwordGlow.color = colour;

            yield return null;
        }

        // Only reached when the fade completes; a fade stopped early leaves IsChanging as the
        // caller set it.
        IsChanging = false;
    }

    void SetSwordGlowColor()
    {
        // An unlisted type falls back to white with zero intensity.
        var glowColour = Color.white;
        var lightIntensity = 0.0f;

        switch (CurrentEffectType)
        {
            case WeaponType.SWORD:
                glowColour = SteelSwordGlowColor;
                lightIntensity = SteelSwordLightIntensity;
                break;
            case WeaponType.FIRE_SWORD:
                glowColour = FireSwordGlowColor;
                lightIntensity = FireSwordLightIntensity;
                break;
            case WeaponType.ICE_AXE:
                glowColour = IceSwordGlowColor;
                lightIntensity = IceSwordLightIntensity;
                break;
        }

        SwordGlow.color = glowColour;
        PlayerLight.color = glowColour;
        PlayerLight.intensity = lightIntensity;
    }

    void SetEffectIcon(WeaponType type)
    {
        // The HUD is only looked up when Initiate passes the animator check, so it can be null
        // here.
        if (PlayerHUDComponent)
        {
            PlayerHUDComponent.SetSwordIcon(type);
        }
            
    }

    #endregion

    #region Sound

    /// <summary>
    /// Plays the equip sound for the weapon already stored by SetWeapon. Nothing in this class
    /// calls it, so the caller picks the timing.
    /// </summary>
    public void PlayEquipSound()
    {
        switch (CurrentEffectType)
        {
            case WeaponType.SWORD:
                SoundPlayer.PlaySound(SoundIdentifier.P_SteelSword_On);
                break;
            case WeaponType.FIRE_SWORD:
                SoundPlayer.PlaySound(SoundIdentifier.P_FireSword_On);
                break;
            case WeaponType.ICE_AXE:
                SoundPlayer.PlaySound(SoundIdentifier.P_IceAxe_On);
                break;
        }
    }

    /// <summary>
    /// Only the fire sword has an extinguish sound; other outgoing types stay silent.
    /// </summary>
    void PlayEffectStopSound()
    {
        // Play Extinguish Sound
        switch (CurrentEffectType)
        {
            case WeaponType.FIRE_SWORD:
                SoundPlayer.PlaySound(SoundIdentifier.P_FireSword_Extinguish);
                break;
        }
    }

    #endregion
}
