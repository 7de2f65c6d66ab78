/*
 * Shows a random sprite from the array when spawned, then destroys its GameObject after 0.15 s.
 */
using UnityEngine;

public class TapAnimation : MonoBehaviour
{
    public Sprite[] sprites;

    // Use this for initialization
    void Awake()
    {
        GetComponent<UI2DSprite>().sprite2D = sprites[Random.Range(0, sprites.Length)];
        Destroy(this.gameObject, 0.15f);
    }
}
