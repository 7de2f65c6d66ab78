/*
 * Click handlers for popups: ClosePopup hides its popup and OpenPopup shows it. Each plays the
 * click sound and tells UIController the window type and its new state.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour
{
    public GameObject popup;

    public UIController.Type type = UIController.Type.Default;

    // ReSharper disable once InconsistentNaming
    private void OnClick()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        popup.SetActive(false);
        UIController.Instance.SetWindowStatus(type, false);
    }
}
public class OpenPopup : MonoBehaviour
{
    public GameObject popup;

    public UIController.Type type = UIController.Type.Default;

    // ReSharper disable once InconsistentNaming
    private void OnClick()
    {
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
        popup.SetActive(true);
        UIController.Instance.SetWindowStatus(type, true);
    }

}
