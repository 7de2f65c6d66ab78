/*
 * Hides its object a set number of seconds after each time it is enabled.
 */
using System.Collections;
using UnityEngine;

public class AutoHidePopup : MonoBehaviour
{
	public float timer = 1.5f;

	private IEnumerator Disable()
	{
		yield return new WaitForSeconds(timer);
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		StartCoroutine(Disable());
	}
}
