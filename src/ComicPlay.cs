/*
 * Shows the opening comic once, as two pages of three frames. If the Comic flag is saved, Start
 * goes straight to EndComic. Otherwise it sets isComic, which holds the enemy car still, and opens
 * the first page.
 */
using System.Collections;
using UnityEngine;

public class ComicPlay : MonoBehaviour
{
    public GameObject[] frames;

    private bool canClick;
    private int clicks;

    private IEnumerator CanClick()
    {
        // Clicks are ignored for 2.5 s after each page appears.
        yield return new WaitForSeconds(2.5f);
        canClick = true;
    }

    private void Start()
    {
        if (PlayerPrefs.GetInt("Comic", 0) == 1)
        {
            UIController.Instance.EndComic();
            return;
        }

        GameController.Instance.isComic = true;
        clicks = 0;
        canClick = false;
        frames[0].SetActive(true);

        frames[1].SetActive(true);
        frames[2].SetActive(true);
        StartCoroutine(CanClick());
    }

    // ReSharper disable once InconsistentNaming
    private void OnClick()
    {
        if (!canClick) return;
        // The first click turns the page; the second ends the comic and saves the flag so it won't
        // show again.
        if (clicks > 0)
        {
            UIController.Instance.EndComic();
            PlayerPrefs.SetInt("Comic", 1);
        }
        else
        {
            frames[0].SetActive(false);
            frames[1].SetActive(false);
            frames[2].SetActive(false);
            frames[3].SetActive(true);
            frames[4].SetActive(true);
            frames[5].SetActive(true);
            canClick = false;
            StartCoroutine(CanClick());
            clicks++;
        }
    }
}
