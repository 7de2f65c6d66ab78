/*
 * Jitters the body by easing a quarter of the way toward a random tilt of up to 5 degrees every
 * frame.
 */
using UnityEngine;

public class RotateBody : MonoBehaviour {
	void Update () {
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, Random.Range(-5f, 5f)), 0.25f);
    }
}
