/*
 * Bobs a pet up and down between randomly chosen turning heights, and shows the pet object once
 * its upgrade has a level above zero.
 */
using UnityEngine;

public class PetFlying : MonoBehaviour {
    bool isUp;
    float upPos;
    float downPos;

    [SerializeField]
    GameObject myPet;

    [SerializeField]
    Upgrade myUpgrade;

	// Use this for initialization
	void Start () {
        isUp = true;
        upPos = 100.0f;
        downPos = -100.0f;
        myPet.SetActive(PlayerPrefs.GetInt("Level" + myUpgrade.type.ToString(), 0) > 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Each turn picks a new limit, so the next upper turn falls between 50 and 100 and the
		// next lower one between -200 and -50.
		if (transform.localPosition.y >= upPos) {
            isUp = false;
            upPos = Random.Range(50.0f, 100.0f);
        }

        if (transform.localPosition.y <= downPos) {
            isUp = true;
            downPos = Random.Range(-200.0f, -50.0f);
        }

        if (isUp)
            transform.localPosition += transform.up;
        else
            transform.localPosition -= transform.up;
        
        // Once shown, the pet is never hidden again here.
        if (!myPet.activeSelf)
            myPet.SetActive(myUpgrade.level > 0);
	}
}
