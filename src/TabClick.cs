/*
 * When clicked, plays the tab sound and asks the linked TabSwitcher to show tab num.
 */
using UnityEngine;

public class TabClick : MonoBehaviour {

	public int num;
	public TabSwitcher ts;
	public Sprite tabActive;
	public Sprite tabPassive;
	public GameObject iconActive;
	public GameObject iconPassive;
	

	// ReSharper disable once InconsistentNaming
	void OnClick()
	{
		SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Tab"]);
		ts.SwitchTab(num);
	}
}
