/*
 * Runs the splash step. It forces landscape, waits one second, then scales the logo from double
 * size to normal and fades it in over 0.3 seconds. After the scale ends, it loads NameScene in the
 * background and activates it two seconds after loading is ready.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    public string NameScene = string.Empty;
    public Image ImageLogo;

    AsyncOperation async;
    // Use this for initialization
    void Start()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        ImageLogo.transform.localScale = new Vector3(2, 2, 1);
        Color color = ImageLogo.color;
        color.a = 0;
        ImageLogo.color = color;

        TweenView.ScaleTo(ImageLogo.transform, 1, .3f).SetOnComplete(() =>
        {
            StartCoroutine(ThreadLoadScene(NameScene));
        }).SetDelay(1).Start();
        TweenView.AlphaTo(ImageLogo, 1, .3f).SetDelay(1).Start();
    }

    private IEnumerator ThreadLoadScene(string name)
    {
        async = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
        async.allowSceneActivation = false;
        // While activation is held, Unity stops progress at 0.9 and isDone stays false, so the
        // progress test is what ends this loop.
        while (!async.isDone && async.progress < 0.9f)
        {
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        async.allowSceneActivation = true;
    }

}
