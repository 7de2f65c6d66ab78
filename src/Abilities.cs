/*
 * Declares an empty MonoBehaviour component that holds no state and runs no code.
 */
using UnityEngine;

public class Abilities : MonoBehaviour {
}
