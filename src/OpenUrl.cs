/*
 * A button that hides itself at Start when android is false and, when clicked, opens andoidURL.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {
    public string andoidURL;
    public string iosURL;
    public string wp8URL;
    public bool android = true;
    public bool IOS = true;
    public bool WP8 = true;

    // Use this for initialization
    void Start () {
        if (!android) {
            gameObject.SetActive(false);
        }
    }

    void OnClick() {
        Application.OpenURL(andoidURL);
    }
}
