/*
 * Turns the object by -2 degrees around z every frame.
 */
using UnityEngine;

public class RotateWheel : MonoBehaviour {
    float wheelSpeed = -2.0f;

	void Update () {
        transform.Rotate(0, 0, wheelSpeed);
    }
}
