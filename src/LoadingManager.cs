/*
 * Shows a full-screen loading cover for screen changes. Load activates the image and fades it to
 * opaque over 0.5 seconds. At full cover it runs the callback and starts a fade-out that begins
 * after a further 0.5 seconds and deactivates the image when it ends. When no instance has set
 * itself in Awake, Load does nothing, and the callback never runs.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LoadingManager : MonoBehaviour
{
    const float ALPHA_FROM = 0;
    const float ALPHA_TO = 1;
    const float TIME = 0.5f;
    const float DELAY_IN = 0;
    const float DELAY_OUT = 0.5f;
    UnityEngine.UI.Image imageLoading;

    public static LoadingManager Instance;

    void Awake()
    {
        Instance = this;
        imageLoading = GetComponent<UnityEngine.UI.Image>();
        Color color = imageLoading.color;
        // The cover starts opaque, so the screen is already hidden before the first Load.
        color.a = ALPHA_TO;
        imageLoading.color = color;
    }

    public static void Load(Action onComplete)
    {
        if (Instance != null)
        {
            Instance.imageLoading.gameObject.SetActive(true);
            TweenView.AlphaTo(Instance.imageLoading, ALPHA_TO, TIME)
                .SetDelay(DELAY_IN)
                .SetEaseType(Ease.OutQuad)
                .SetOnComplete(() =>
                {
                    TweenView.AlphaTo(Instance.imageLoading, ALPHA_FROM, TIME)
                    .SetDelay(DELAY_OUT)
                    .SetEaseType(Ease.InQuad)
                    .SetOnComplete(() =>
                    {
                        Instance.imageLoading.gameObject.SetActive(false);
                    })
                    .Start();

                    // The callback runs while the cover is opaque, just after the delayed fade-out
                    // has been scheduled, so a screen swap made here is hidden.
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                })
                .Start();
        }
    }
    void OnDestroy()
    {
        TweenView.KillAllTweens(imageLoading);
    }
}
