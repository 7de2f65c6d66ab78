/*
 * Builds the roulette segments at Start from items. Each item gets one prefab, rotated to an equal
 * share of the circle and initialised with the item's type, chance, sprite and quantity. Each
 * segment is registered both here and in the roulette's prize list. OnEnable refreshes money
 * amounts from the items' base quantities, pairing prizes and items by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class RouletteManager : MonoBehaviour {
    [System.Serializable]
    public class RouletteItem {
        public RewardManager.RewardType type;
        public Sprite sprite;
        public int chance = 10;
        public int quantity = 5;
    };

    public GameObject prefab;
    public Roulette roulette;
    public Sprite gold, crystals;
    
    public RouletteItem[] items;

    public List<RoulettePrize> prizes;

    void OnEnable() {
        int i = 0;
        foreach (var item in prizes) {
            item.RecalculateGold(items[i].quantity);
            i++;
        }
    }

        void Start() {
        int i = 0;
        prizes = new List<RoulettePrize>();
        // Requires at least seven items; the seventh gets a random quantity from 1 to 15.
        items[6].quantity = UnityEngine.Random.Range(1, 16);
        foreach (var item in items) {
            // Segments split the circle evenly: with 8 items they are 45 degrees apart.
            float elementAngle = 360.0f * ((float)i / (float)items.Length);
            GameObject elem = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, -elementAngle), roulette.gameObject.transform);
            elem.name = "Prize"+(i+1);
            var nitem = elem.GetComponent<RoulettePrize>();
            prizes.Add(nitem);
            var sprit = gold;
            if (item.type == RewardManager.RewardType.crystals) {
                sprit = crystals;
            }
            nitem.ItemInit(item.type, item.chance, elementAngle, sprit, item.quantity);
            roulette.roulettePrizes.Add(nitem);
            i++;
        }
    }
}
