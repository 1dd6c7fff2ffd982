/*
 * Leaves a fading trail of copies of this object's sprite while it moves. While the trail is on
 * and the object has not left the screen in its direction of travel, Update spawns a copy every
 * fTrailDelay seconds, drawn one sorting step behind the original. A coroutine per copy then fades
 * and destroys it.
 */
using UnityEngine;
using System.Collections;
public class SpriteMotionTrailEffect : MonoBehaviour {
    private bool bTrailEffectOn;
    private float fTrailTimeCounter;
    public float fTrailDelay = 0.1f;
    float fTrailSpriteDuration = 0.5f;
    /// <summary>
    /// Alpha multiplier applied once per frame, so the fade depends on frame rate: at 60 fps over
    /// the 0.5 s lifetime about 30 frames leave 0.98^30, roughly 0.55 of the start alpha.
    /// </summary>
    float fTrailSpriteFadePercent = 0.98f;

    // Use this for initialization
    void Start () {
        SetTrailEffect(true);
    }

    public bool IsTrailEffectOn()
    {
        return bTrailEffectOn;
    }

    public void SetTrailEffect(bool thisBool)
    {
        bTrailEffectOn = thisBool;
    }

    IEnumerator FadeOutAndDestroyTrailSprite(GameObject thisFaderObject, float t) //Fade using Time.DeltaTime
    {
        float aliveTime = 0;
        while (aliveTime < t)
        {
            aliveTime += Time.deltaTime;

            Color newColor = thisFaderObject.GetComponent<SpriteRenderer>().color;
            newColor.a *= fTrailSpriteFadePercent;
            thisFaderObject.GetComponent<SpriteRenderer>().color = newColor;
            yield return new WaitForEndOfFrame();
        }
        // Copies are destroyed after t seconds even if still partly visible.
        DestroyObject(thisFaderObject);
    }

    bool IsOnScreen()
    {
        float distance = (transform.position - Camera.main.transform.position).z;
        float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
        float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;

        // Reports off screen only when already past a border and still moving away; an object past
        // the right border heading left still counts as on screen.
        if (GetComponent<Rigidbody2D>().velocity.x > 0 && transform.position.x > rightBorder ||
            GetComponent<Rigidbody2D>().velocity.x < 0 && transform.position.x < leftBorder)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    // Update is called once per frame
    void Update () {
        if ((IsTrailEffectOn()) && (IsOnScreen()))
        {
            fTrailTimeCounter += Time.deltaTime;
            if (fTrailTimeCounter >= fTrailDelay)
            {
                // Resetting to zero drops any time beyond the delay, so copies are spaced at least
                // fTrailDelay apart.
                fTrailTimeCounter = 0;
                GameObject thisTrailSprite = new GameObject("Motion Trail Sprite");
                thisTrailSprite.transform.position = transform.position;
                thisTrailSprite.transform.rotation = transform.rotation;
                thisTrailSprite.transform.localScale = transform.localScale;

                SpriteRenderer motionTrailSprite = thisTrailSprite.AddComponent<SpriteRenderer>();

                SpriteRenderer playerSprite = GetComponent<SpriteRenderer>();

                motionTrailSprite.sprite = playerSprite.sprite;
                motionTrailSprite.sortingLayerName = playerSprite.sortingLayerName;
                motionTrailSprite.sortingOrder = playerSprite.sortingOrder - 1;

                StartCoroutine(FadeOutAndDestroyTrailSprite(thisTrailSprite, fTrailSpriteDuration));
            }
        }
    }
}
