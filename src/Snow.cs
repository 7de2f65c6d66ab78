/*
 * Scrolls a texture vertically through its UV offset at 0.1 x gameSpeed per second, wrapping the
 * offset back to 0 at ±1.
 */
using UnityEngine;

public class Snow : MonoBehaviour {
    public UITexture groundTexture;
    public float gameSpeed = 3;

    void AnimateGround() {
        var offset = groundTexture.uvRect;
        offset.y += Time.deltaTime * gameSpeed * 0.1f;
        if (offset.y <= -1.0f || offset.y >= 1.0f) {
            offset.y = 0;
        }
        groundTexture.uvRect = offset;
    }

    void Update() {
        AnimateGround();
    }
}
