/*
 * Opens this card's info popup through CardManager when clicked.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    public int cardIndex;

    // ReSharper disable once InconsistentNaming
    private void OnClick()
    {
        CardManager.Instance.OpenCardInfo(cardIndex);
    }
}
