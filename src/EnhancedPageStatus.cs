/*
 * Shows one indicator item per page inside Container and highlights the current one. Init hands
 * the existing items back to the shared static pool, then builds numberPage items, taking pooled
 * ones first and instantiating PageStatusItemBase only when the pool is empty; SetPageActive then
 * moves the highlight between them.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnhancedPageStatus : MonoBehaviour {
    private const int LIMIT_POOL = 20;
    public PageStatusItem PageStatusItemBase;
    public RectTransform Container;
    private List<PageStatusItem> ListPageItem = new List<PageStatusItem>();
    private PageStatusItem currentItem;
    private int numberPage;

    /// <summary>
    /// The pool is static and shared by every instance. Items pushed past LIMIT_POOL are destroyed.
    /// </summary>
    private static List<PageStatusItem> ListPool = new List<PageStatusItem>();
    public static PageStatusItem Pull() {
        PageStatusItem item = null;
        // Takes from the front of the pool and returns null when it is empty, so the caller has to
        // instantiate an item itself.
        if (ListPool.Count > 0) {
            item = ListPool[0];
            ListPool.RemoveAt(0);
        }
        return item;
    }
    public static void Push(PageStatusItem item) {
        // Null items are ignored, and pooled items are detached and hidden so they stop drawing
        // under their old container.
        if (item != null && ListPool.Count < LIMIT_POOL) {
            item.transform.SetParent(null);
            item.gameObject.SetActive(false);
            ListPool.Add(item);
        } else if (item != null) {
            Destroy(item.gameObject);
        }
    }

    public void Init(int numberPage) {
        this.numberPage = numberPage;
        // Clearing first lets the new items reuse the ones just released.
        ClearAll();
        InitAll();
    }

    public void SetPageActive(int index) {
        if (currentItem != null) {
            currentItem.IsActive = false;
        }
        // The index must be within the items built by the last Init.
        currentItem = ListPageItem[index];
        currentItem.IsActive = true;
    }

    private void InitAll() {
        for (int i = 0; i < numberPage; i++) {
            ListPageItem.Add(CreatePageItem());
        }
    }

    private void ClearAll() {
        foreach (var item in ListPageItem) {
            Push(item);
        }
        ListPageItem.Clear();
    }

    private PageStatusItem CreatePageItem() {
        PageStatusItem item = Pull();
        if (item == null) {
            item = Instantiate(PageStatusItemBase);
        }
        // Scale and local position are reset because a pooled or freshly instantiated item may
        // carry another transform; item.Init gives it the inactive look.
        item.transform.SetParent(Container);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.Init();
        item.gameObject.SetActive(true);
        return item;
    }
}
