/*
 * Scrolls the ground texture horizontally through its UV offset, and lets a raised gameSpeed decay
 * back to the value it had at Start.
 */
using UnityEngine;

public class MoveLayer : MonoBehaviour {
    public UITexture groundTexture;
    public float basicSpeed;
    public float gameSpeed = 3;
    
    void Start () {
        basicSpeed = gameSpeed;
    }

    public void AnimateGround() {
        var offset = groundTexture.uvRect;
        offset.x += Time.deltaTime * gameSpeed * 0.3f;
        // The offset wraps to 0 once it reaches ±1.
        if (offset.x <= -1.0f || offset.x >= 1.0f) {
            offset.x = 0;
        }
        groundTexture.uvRect = offset;
    }

    void Update () {
        if (!GameController.Instance.isTutorial) {
            AnimateGround();
        }

        if (gameSpeed > basicSpeed) {
            // The decay is 20% of basicSpeed per second: with a basicSpeed of 3, a speed of 6
            // takes 5 seconds to settle.
            gameSpeed -= basicSpeed * 0.2f * Time.deltaTime;
        }
    }
}
