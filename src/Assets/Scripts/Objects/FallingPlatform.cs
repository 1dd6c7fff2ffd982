using System.Collections;
using UnityEngine;

// A platform that starts to shake once the player steps on it, then collapses and falls away.
public class FallingPlatform : MonoBehaviour
{
    private const string ROUTINE_COLLAPSE = "RoutineCollapse";

    [SerializeField]
    private float ShakeDuration = 0.6f;
    [SerializeField]
    private float ShakeMagnitude = 0.01f;
    [SerializeField]
    private float Gravity = 10.0f;
    [SerializeField]
    private float FallDuration = 2.0f;

    private bool HasBeenTriggered { get; set; }

    // Called by a character every step it stands on the platform: only the first one counts.
    public void Trigger(SoundPlayer soundPlayer)
    {
        if (HasBeenTriggered)
        {
            return;
        }

        HasBeenTriggered = true;
        soundPlayer.PlaySound(SoundIdentifier.ENV_Platform_Collapse);
        StartCoroutine(ROUTINE_COLLAPSE);
    }

    private IEnumerator RoutineCollapse()
    {
        Vector3 restPosition = transform.position;

        float timer = 0.0f;
        while (timer < ShakeDuration)
        {
            timer += Time.deltaTime;
            float x = (Random.value * 2.0f - 1.0f) * ShakeMagnitude;
            transform.position = restPosition + new Vector3(x, 0.0f, 0.0f);
            yield return null;
        }
        transform.position = restPosition;

        // Nothing can stand on it any more
        foreach (BoxCollider2D boxCollider in GetComponentsInChildren<BoxCollider2D>())
        {
            boxCollider.enabled = false;
        }

        float fallSpeed = 0.0f;
        timer = 0.0f;
        while (timer < FallDuration)
        {
            timer += Time.deltaTime;
            fallSpeed += Gravity * Time.deltaTime;
            transform.position = transform.position + Vector3.up * (-fallSpeed * Time.deltaTime);
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
