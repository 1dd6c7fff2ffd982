using System.Collections;
using UnityEngine;

// The magic bomb a WolfGard leaves in front of itself: it blows up after a short fuse and tells its WolfGard.
// The Ghost Wolf Generator uses it as an egg instead: when the fuse runs out, a ghost wolf hatches from it.
public class WolfGardBomb : MonoBehaviour
{
    const float FuseTime = 1.5f;
    const float BlastLifeTime = 0.5f;

    [SerializeField] GameObject BlastObject;
    [SerializeField] GameObject BlastParticleEffectPrefab;
    [SerializeField] GameObject GhostWolfObj;

    Stage Stage { get; set; }
    WolfGard WolfGard { get; set; }
    GhostWolfGenerator Generator { get; set; }

    #region Initiate

    public void Initiate(Stage stage, WolfGard wolfGard)
    {
        Stage = stage;
        WolfGard = wolfGard;

        StartCoroutine(RoutineFuse());
    }

    public void InitiateEgg(GhostWolfGenerator generator)
    {
        Generator = generator;
    }

    IEnumerator RoutineFuse()
    {
        yield return new WaitForSeconds(FuseTime);

        if (Generator != null)
            Hatch();
        else
            Detonate();
    }

    #endregion

    #region Bomb

    void Detonate()
    {
        Stage.SoundPlayer.PlaySoundDistance(SoundIdentifier.I_Explosion, transform.position);
        Stage.Cam.ShakeCamera(0.08f, 0.35f);

        BlastObject.SetActive(true);
        BlastObject.GetComponent<DamageCoin>().ActivateColliderList();

        SpawnParticles();

        if (WolfGard != null)
            WolfGard.BombDetonated();

        Destroy(gameObject, BlastLifeTime);
    }

    #endregion

    #region Egg

    void Hatch()
    {
        Stage.SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Egg_Hatch, transform.position);

        SpawnParticles();

        GameObject wolfObj = Instantiate(GhostWolfObj);
        GhostWolf wolf = wolfObj.GetComponent<GhostWolf>();

        wolf.SetToPosition(transform.position);
        wolf.FindGround();
        wolf.FacePlayer();
        wolf.Go();

        Generator.AddWolf(wolf);

        Destroy(gameObject);
    }

    #endregion

    void SpawnParticles()
    {
        GameObject particles = Instantiate(BlastParticleEffectPrefab);
        particles.transform.position = transform.position;
    }
}
