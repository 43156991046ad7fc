/*
 * Runs a credits screen. Show turns off orientation changes, hides the back button and scrolls the
 * credits from top to bottom over 30 seconds. After 10 seconds the back button scales in. Hide
 * turns orientation back on and kills this view's tweens, and the back button loads the menu.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class AboutView : ScreenView {
    public EnhancedButton BackButton;
    public ScrollRect CreditScroll;
    public RectTransform Logo;

    private bool isShowCredit;

    private RectTransform rectTransform;

    public override void Init() {
        base.Init();

        this.rectTransform = this.transform as RectTransform;

        this.BackButton.ClickHandler += BackButton_ClickHandler;
    }

    public override void Show() {
        base.Show();

        OrientationHelper.Enable = false;

        BackButton.gameObject.SetActive(false);

        StartCoroutine(ThreadShowCredit(10f));

        // Setting target to this ties the scroll tween to the view, so DOTween.Kill(this) in Hide
        // stops it. A value of 1 is the top of the scroll content and 0 is the bottom.
        DOTween.To((float value) => {
            this.CreditScroll.verticalNormalizedPosition = value;
        }, 1, 0, 30).target = this;
    }

    public override void Hide() {
        base.Hide();

        OrientationHelper.Enable = true;

        this.isShowCredit = false;

        DOTween.Kill(this);
    }

    private IEnumerator ThreadShowCredit(float second) {
        yield return new WaitForSeconds(second);

        BackButton.gameObject.SetActive(true);
        // Scale starts at zero on X and Y so the tween below grows the button from nothing to full
        // size in half a second.
        BackButton.transform.localScale = new Vector3(0, 0, 1);

        TweenView.ScaleTo(BackButton.transform, 1, 0.5f).Start();
    }

    private void BackButton_ClickHandler(object sender, EventArgs e) {
        this.screenManager.LoadScreen(ScreenName.Menu);
    }
}
