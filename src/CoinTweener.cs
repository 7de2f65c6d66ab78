/*
 * Holds the flight targets and the coin pool. InstantiateCoin takes the last inactive coin, places
 * it at pos, moves it to the active list and resets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinTweener : MonoBehaviour {

    public GameObject endPos;//ends position
    public GameObject endCrystal;
    public GameObject floor;
    public List<CoinJump> activeCoins;
    public List<CoinJump> inactiveCoins;

    public GameObject InstantiateCoin(GameObject prefab, Transform par, Vector3 pos)
    {
        // With an empty pool the index is -1 and the list throws.
        CoinJump coin = inactiveCoins[inactiveCoins.Count - 1];
        coin.gameObject.transform.localPosition = pos;
        inactiveCoins.Remove(coin);
        activeCoins.Add(coin);
        coin.ResetCoin();
        return coin.gameObject;
    }

}
