/*
 * Steps through tutorial windows and shows one at a time: ClickMe advances to the next window and
 * hides the tutorial through UIController. Clicks are ignored for one second after each enable,
 * and re-enabling at step 1 opens tab 1.
 */
using UnityEngine;
using System.Collections;

public class TutorialClicker : MonoBehaviour
{
    public GameObject[] windows;

    int status = 0;

    bool isFreeze = false;
    private IEnumerator UnfreezeButton()
    {
        yield return new WaitForSeconds(1.0f);
        isFreeze = false;
    }

    void OpenWindow(int index)
    {
        foreach (var window in windows)
        {
            window.SetActive(false);
        }

        // Hiding every window first leaves exactly one window visible.
        windows[index].SetActive(true);
    }

    private void OnEnable()
    {
        isFreeze = true;
        StartCoroutine(UnfreezeButton());

        if(status==1)
        {
            UIController.Instance.ShowTab(1);
        }
    }

    private void Start()
    {
        status = 0;
        OpenWindow(status);
    }

    public void ClickMe()
    {
        if (!isFreeze)
        {
            status++;
            // Past the last window no new window opens, but the tutorial is still hidden.
            if (status < windows.Length) { OpenWindow(status); }
            UIController.Instance.ShowTutorial(false);
        }
    }

    void OnCLick1()
    {
        UIController.Instance.ShowTab(1);
        status++;
        if (status < windows.Length) { OpenWindow(status); }
        UIController.Instance.ShowTutorial(false);
    }
}
