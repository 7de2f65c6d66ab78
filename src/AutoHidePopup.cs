using System.Collections;
using UnityEngine;

public class AutoHidePopup : MonoBehaviour
{
	public float timer = 1.5f;

	private IEnumerator Disable()
	{
		yield return new WaitForSeconds(timer);
		base.gameObject.SetActive(value: false);
	}

	private void OnEnable()
	{
		StartCoroutine(Disable());
	}
}
