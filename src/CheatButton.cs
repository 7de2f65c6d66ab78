/*
 * Moves the era forward when num is positive and back otherwise, then drops a gold shower and
 * rebuilds the cars and finish state.
 */
using UnityEngine;

public class CheatButton : MonoBehaviour
{
	public int num;

	private void OnClick()
	{
		EraManager.Instance.CheatEra(num);
		GameController.Instance.finish.GetComponent<MoveFinish>().goldRain.SpawnOnFinish(1, 30000, false);
		GameController.Instance.finish.GetComponent<MoveFinish>().ChangeCars();
		GameController.Instance.finish.GetComponent<MoveFinish>().ResetAll();

	}

}
