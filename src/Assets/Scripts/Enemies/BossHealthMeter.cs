/*
 * Shows a boss's health as the x scale of a bar object, reading the boss's Character every frame.
 * Start caches that component and writes BossName into the child Text when a name is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealthMeter : MonoBehaviour {
    private const float MAX_SCALE_X = 60f;

    public GameObject bossObject;
    public GameObject healthBarObject;

    private Character Character;

    [HideInInspector]
    public string BossName;

    void Start() {
        gameObject.name = "Boss Meter";

        if (bossObject.GetComponent<Character>()) {
            Character = bossObject.GetComponent<Character>();
        }
        // Just do this on the Editor for Spider King
        if (!string.IsNullOrEmpty(BossName)) {
            GetComponentInChildren<Text>().text = BossName;
        }
    }

    void Update() {
        float HP = Character.HP;
        float HPMax = Character.HPMax;

        float scaleX;

        if (HPMax > 0) {
            // The float division avoids integer truncation, and the clamp keeps the result in
            // 0..60. For example, HP 30 of 120 gives 60 * 0.25 = 15.
            scaleX = Mathf.Clamp(MAX_SCALE_X * (HP / HPMax), 0f, MAX_SCALE_X);
        } else {
            scaleX = 0;
        }

        if (scaleX != healthBarObject.transform.localScale.x) {
            healthBarObject.transform.localScale = new Vector3(scaleX, healthBarObject.transform.localScale.y, healthBarObject.transform.localScale.z);
        }
    }
}
