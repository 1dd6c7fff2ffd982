/*
 * Initiate fades in the looping sound and starts a timer, and Update slides the vortex sideways
 * while IsActive holds. After Lifespan seconds, or sooner if Deactivate is called, it fades the
 * sound, turns off its damage object, stops its particles and is destroyed DestroyDelay seconds
 * later.
 */
using System.Collections;
using UnityEngine;

// The vortex Soul Vroll summons: it drifts across the arena for a while, hurting the player it touches.
public class SoulVortex : MonoBehaviour
{
    const float MoveSpeed = 0.55f;
    const float Lifespan = 7.0f;
    const float SoundFadeDuration = 0.5f;
    const float DestroyDelay = 2.5f;

    [SerializeField] GameObject DamageCoin;
    [SerializeField] ParticleSystem[] ParticleSystems;

    SoundPlayer SoundPlayer { get; set; }
    int MoveDir { get; set; }
    bool IsActive { get; set; }

    #region Initiate

    public void Initiate(int moveDir, SoundPlayer soundPlayer)
    {
        MoveDir = moveDir;
        SoundPlayer = soundPlayer;
        IsActive = true;

        SoundPlayer.FadeInSound(SoundIdentifier.B_Vroll_SoulVortex_Loop, SoundFadeDuration);

        StartCoroutine(RoutineLife());
    }

    #endregion

    #region Regular Update

    void Update()
    {
        // With MoveDir 1 it drifts 0.55 units right per second, about 3.85 units over its 7 s
        // life; -1 drifts left.
        if (IsActive)
            transform.position += Vector3.right * (MoveDir * MoveSpeed * Time.deltaTime);
    }

    IEnumerator RoutineLife()
    {
        yield return new WaitForSeconds(Lifespan);
        Deactivate();
    }

    #endregion

    #region Deactivate

    public void Deactivate()
    {
        // Because of this guard, the timer calling Deactivate after an earlier call does nothing.
        if (IsActive)
        {
            IsActive = false;

            SoundPlayer.FadeOutSound(SoundIdentifier.B_Vroll_SoulVortex_Loop, SoundFadeDuration);

            DamageCoin.SetActive(false);
            foreach (ParticleSystem ptfx in ParticleSystems)
                ptfx.Stop();

            Destroy(gameObject, DestroyDelay);
        }
    }

    #endregion
}
