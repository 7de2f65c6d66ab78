/*
 * Holds inspector references to wheel tweens and wheel objects, with no behaviour.
 */
using UnityEngine;

public class Wheels : MonoBehaviour
{
    public TweenPosition[] wheels;
    public GameObject[] wheel1;
    public GameObject[] wheel2;
}
