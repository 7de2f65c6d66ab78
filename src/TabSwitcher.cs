/*
 * Keeps exactly one tab highlighted and its panel open. tabs, panels and news are parallel arrays
 * indexed by the same tab number, and each tab object must carry a TabClick that supplies its
 * active and passive sprites and icons.
 */
using UnityEngine;

public class TabSwitcher : MonoBehaviour
{
    public UI2DSprite[] tabs;
    public GameObject[] panels;
    public GameObject[] news;

    int activeTab;
	/// <summary>
	/// Selects the first tab at startup.
	/// </summary>
	void Start ()
    {
        SwitchTab(0);
	}

    public void SwitchTab(int num)
    {
        activeTab = num;
        // Every tab is reset to passive first, so only the selected one ends up highlighted.
        foreach (UI2DSprite tab in tabs)
        {
            tab.color = new Color(0.8f, 0.8f, 0.8f);
            tab.sprite2D = tab.gameObject.GetComponent<TabClick>().tabPassive;
            tab.gameObject.GetComponent<TabClick>().iconPassive.SetActive(true);
            tab.gameObject.GetComponent<TabClick>().iconActive.SetActive(false);
        }

        tabs[num].color = new Color(1, 1, 1);
        tabs[num].sprite2D = tabs[num].gameObject.GetComponent<TabClick>().tabActive;
        tabs[num].gameObject.GetComponent<TabClick>().iconPassive.SetActive(false);
        tabs[num].gameObject.GetComponent<TabClick>().iconActive.SetActive(true);

        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
        panels[num].SetActive(true);
        news[num].SetActive(false);
    }

    void Update()
    {
        // Hides the active tab's notification every frame, so the flag can only show on tabs that
        // are not open.
        news[activeTab].SetActive(false);
    }

}
