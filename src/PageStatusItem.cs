/*
 * One page indicator: setting IsActive fades its Image to full alpha or to 0.2 over 0.5 seconds,
 * looking up the Image on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageStatusItem : MonoBehaviour {
    private Image image;
    private bool _isActive;
    public bool IsActive {
        get {
            return _isActive;
        }
        set {
            _isActive = value;
            if (gameObject != null) {
                if (image == null) {
                    image = gameObject.GetComponent<Image>();
                }
                TweenView.AlphaTo(image, _isActive? 1f: 0.2f, 0.5f).Start();
            }
        }
    }

    public void Init() {
        IsActive = false;
    }

    private void OnDestroy() {
        // Stops tweens still running on the Image.
        TweenView.KillAllTweens(image);
    }
}
