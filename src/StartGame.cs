/*
 * Drives a loading screen: after a 0.2 s pause it loads scene index 1 asynchronously and shows the
 * progress on a fill sprite and a percent label. It lets the scene activate only after at least
 * 0.5 s have passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    private bool loadScene = false;
    public UILabel txt;
    public UI2DSprite sprite;
    AsyncOperation async;

    private void Start()
    {
        StartCoroutine(DelayStart());
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        float timer = 0;
        float minLoadTime = 0.5f;
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        // While activation is held back, Unity stops progress at 0.9, and isDone becomes true only
        // after activation.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            // Dividing by 0.9 maps the pre-activation range to 0..1, so a progress of 0.45 shows
            // 50%.
            float progress = Mathf.Clamp01(async.progress / 0.9f);

            sprite.fillAmount = progress;
            txt.text = (progress * 100).ToString("0") + "%";

            timer += Time.deltaTime;
            if (timer > minLoadTime)
            {
                async.allowSceneActivation = true;
            }

            yield return null;
        }
        yield return null;
    }
}
