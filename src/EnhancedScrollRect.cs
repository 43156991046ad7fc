/*
 * Turns Container into a horizontal swipe scroller that settles on one child at a time. Init
 * starts a coroutine that collects the children, can lay them out as full-viewport pages, sizes
 * the page indicator and centers index 0 through CenterModeScroll, which reports each centered
 * index back to OnCenterIndexHandler. isRun keeps the drag handlers idle until that setup
 * finishes. Dragging moves the container along x; a quick horizontal release steps one child, and
 * any other release snaps to the nearest one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EnhancedScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
    private const float SWIPE_LIMIT_TIME = 0.2f;
    public RectTransform Container;
    public RectTransform Viewport;
    public EnhancedPageStatus PageStatus;
    public bool IsPage;

    protected enum DerectionPageScroll {
        none,
        left,
        right,
        up,
        down
    }

    private List<RectTransform> listChild = new List<RectTransform>();
    private RectTransform rectTransform;
    /// <summary>
    /// Reuses one field and keeps only the x and y of the pointer.
    /// </summary>
    private Vector2 mousePosition {
        get {
            _mousePosition.x = Input.mousePosition.x;
            _mousePosition.y = Input.mousePosition.y;
            return _mousePosition;
        }
    }
    private Vector2 offsetPosition;
    private Vector2 oldMousePosition;
    private Vector2 _mousePosition;
    private int currentIndexChild = 0;
    private float countTime;
    private bool isRun = false;
    private bool isInit = false;
    private CenterModeScroll centerMode;
    public event Action<int> OnCenterHandler;
    #region Init
    public void Init() {
        // isInit blocks a second setup coroutine while one runs, and an empty Container is not set
        // up.
        if (!isInit && Container.childCount > 0) {
            StartCoroutine(ThreadInit());
        }
    }

    private IEnumerator ThreadInit() {
        isInit = true;
        isRun = false;
        // The same list that is given to CenterModeScroll is cleared and refilled, not replaced.
        listChild.Clear();
        rectTransform = this.transform as RectTransform;
        if (centerMode == null) {
            centerMode = new CenterModeScroll(rectTransform, Container, listChild);
            centerMode.OnCenterIndexHandler = OnCenterIndexHandler;
        }
        Vector2 pos = Vector2.zero;
        // Pages sit side by side from the left edge; with an 800-wide viewport their x positions
        // are 400, 1200, 2000 and so on.
        pos.x += Viewport.rect.width / 2;
        foreach (RectTransform rt in Container)
        {
            if (IsPage)
            {
                // Pages start hidden, and OnCenterIndexHandler later shows the centered one and
                // its neighbours.
                rt.gameObject.SetActive(false);
                rt.sizeDelta = new Vector2(Viewport.rect.width, Viewport.rect.height);
                rt.anchorMax = new Vector2(0, 0.5f);
                rt.anchorMin = new Vector2(0, 0.5f);
                rt.anchoredPosition = pos;
                pos.x += Viewport.rect.width;
            }
            listChild.Add(rt);
            // One child is added per frame, so setup takes as many frames as there are children.
            yield return null;
        }
        if (PageStatus != null)
        {
            PageStatus.Init(listChild.Count);
        }
        centerMode.CenterIndex(0);
        isRun = true;
        isInit = false;
    }

    private void OnCenterIndexHandler(int index) {
        if (IsPage) {
            // Moving from 2 to 3 hides pages 1 to 3, then shows 2 to 4, so the new page and its
            // neighbours are the ones left active.
            SetActiveNearPage(currentIndexChild, false);
            SetActiveNearPage(index, true);

        }
        // OnCenterHandler fires only when the index changes, while the indicator is refreshed on
        // every call.
        if (currentIndexChild != index) {
            currentIndexChild = index;
            if (OnCenterHandler != null) {
                OnCenterHandler(index);
            }
        }

        if (PageStatus != null) {
            PageStatus.SetPageActive(currentIndexChild);
        }
    }

    private void SetActiveNearPage(int index,bool active) {
        if (index - 1 >= 0) {
            listChild[index - 1].gameObject.SetActive(active);
        }
        if (index >= 0 && index < listChild.Count) {
            listChild[index].gameObject.SetActive(active);
        }
        if (index + 1 < listChild.Count) {
            listChild[index + 1].gameObject.SetActive(active);
        }
    }
    #endregion

    #region Implement Event Scroll Rect

    public void OnBeginDrag(PointerEventData eventData) {
        if (isRun) {
            // The offset keeps the container from jumping to the pointer, and killing tweens stops
            // a running snap from fighting the drag.
            offsetPosition = this.mousePosition - Container.anchoredPosition;
            oldMousePosition = this.mousePosition;
            TweenView.KillAllTweens(Container);
            countTime = Time.time;
        }

    }

    public void OnDrag(PointerEventData eventData) {
        if (isRun) {
            Vector2 v = Container.anchoredPosition;
            v.x = (this.mousePosition - offsetPosition).x;
            Container.anchoredPosition = v;
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (isRun) {
            // A release within 0.2 seconds that moved more across than up or down counts as a
            // swipe: a delta of (-120, 30) goes left and shows the next child.
            if ((Time.time - countTime) <= SWIPE_LIMIT_TIME) {
                Vector2 delta = this.mousePosition - oldMousePosition;
                if (Math.Abs(delta.x) > Math.Abs(delta.y)) {
                    if (oldMousePosition.x < this.mousePosition.x) {
                        OnSwipe(DerectionPageScroll.right);
                    }
                    else {
                        OnSwipe(DerectionPageScroll.left);
                    }
                    return;
                }
            }
            // Slow or mostly vertical gestures snap to the nearest child instead.
            StartCoroutine(centerMode.ThreadFindMinDistance());
        }
    }
    #endregion

    #region Enhanced
    #region Implement Object Action(Hook Object Follow)
    private void NextObject() {
        // At the last child this stays put, and PrevObject likewise stays on the first.
        centerMode.CenterIndex(currentIndexChild + 1 < listChild.Count ? currentIndexChild + 1 : currentIndexChild);
    }

    private void PrevObject() {
        centerMode.CenterIndex(currentIndexChild - 1 >= 0 ? currentIndexChild - 1 : currentIndexChild);
    }
    #endregion
    #endregion

    #region Event Scroll Rect (Implement OnLeft && OnRight)
    /// <summary>
    /// Subclasses that override Start must call it so that Init still runs.
    /// </summary>
    protected virtual void Start() {
        Init();
    }

    protected virtual void Update() {

    }

    protected void OnSwipe(DerectionPageScroll derection) {
        switch (derection) {
            case DerectionPageScroll.left:
                NextObject();
                break;
            case DerectionPageScroll.right:
                PrevObject();
                break;
        }
    }
    #endregion
}
