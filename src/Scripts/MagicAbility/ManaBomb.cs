/*
 * Runs a short-lived bomb that follows its owning character. Initiate stores the owner, plays the
 * charge sound, starts a one-second fuse and a repeating wind-up damage loop, and snaps the bomb
 * to the owner. When the fuse runs out, TriggerBomb stops the wind-up loop, enables the blast's
 * damage, spawns particles at the bomb and destroys the bomb one second later. Update keeps the
 * bomb above the owner every frame, so Initiate must be called before the first Update because
 * UpdatePosition reads Parent.
 */
using System.Collections;
using UnityEngine;

public class ManaBomb : MonoBehaviour
{
    const float FuseTime = 1;
    const float BlastLifeTime = 1;
    /// <summary>
    /// Kept as a string because StopCoroutine by name only stops coroutines that were started by
    /// name with StartCoroutine(string), as on both call sites.
    /// </summary>
    const string ROUTINE_WIND_UP_DAMAGE = "RoutineWindUpDamage";

    [SerializeField] GameObject BlastObject;
    [SerializeField] GameObject BlastParticleEffectPrefab;

    [SerializeField] DamageCoin WindUpDamage;

    private Character Parent { get; set; }

    public void Initiate(Character parent)
    {
        Parent = parent;

        Parent.SoundPlayer.PlaySound(SoundIdentifier.P_ManaBomb_Charge);

        StartCoroutine(RoutineExplodeDelay());
        WindUpDamage.ActivateColliderList();
        StartCoroutine(ROUTINE_WIND_UP_DAMAGE);
        UpdatePosition();
    }

    bool HasBeenTriggered = false;
    void TriggerBomb()
    {
        StopCoroutine(ROUTINE_WIND_UP_DAMAGE);

        Parent.SoundPlayer.PlaySound(SoundIdentifier.P_ManaBomb_Detonate);

        if (BlastObject != null)
        {
            BlastObject.SetActive(true);
            BlastObject.GetComponent<DamageCoin>().ActivateColliderList();
        }
        GameObject BlastParticles = Instantiate(BlastParticleEffectPrefab);
        BlastParticles.transform.position = transform.position;

        Destroy(gameObject, BlastLifeTime);
    }
    IEnumerator RoutineExplodeDelay()
    {
        yield return new WaitForSeconds(FuseTime);
        TriggerBomb();
    }
    IEnumerator RoutineWindUpDamage()
    {
        // Clears WindUpDamage's ColliderList every 0.3 seconds until TriggerBomb stops this loop.
        while (true)
        {
            yield return new WaitForSeconds(.3f);
            WindUpDamage.ColliderList.Clear();
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePosition();
    }
    void UpdatePosition()
    {
        // Sits 0.05 units above the owner's Position.
        transform.position = Parent.Position + Vector2.up * 0.05f;
    }
}
