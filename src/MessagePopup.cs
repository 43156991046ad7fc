/*
 * Shows the text stored under the data Hashtable's content key and, when closed, runs an optional
 * Action stored under the handler key. Reset runs on every show, so no text or handler from an
 * earlier show carries over.
 */
using UnityEngine;
using System.Collections;
using System;

public class MessagePopup : BasePopup
{
    public const string TITLE_KEY = "title";
    public const string CONTENT_KEY = "content";
    public const string HANDLER_KEY = "handler";

    public UnityEngine.UI.Text ContentLabel;

    Action handler;

    protected override void OnInit()
    {
        base.OnInit();
    }

    protected override void OnShow(object data)
    {
        base.OnShow(data);
        Reset();
        Hashtable hash = data as Hashtable;
        if (hash != null)
        {
            if (hash.ContainsKey(CONTENT_KEY))
            {
                ContentLabel.text = hash[CONTENT_KEY] as string;
            }
            if (hash.ContainsKey(HANDLER_KEY))
            {
                handler = hash[HANDLER_KEY] as Action;
            }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnClickCloseButtonHandler(object sender, EventArgs e)
    {
        // The base call only queues the hide, so the handler runs before the popup starts hiding.
        base.OnClickCloseButtonHandler(sender, e);
        if (handler != null)
        {
            handler();
        }
    }

    void Reset()
    {
        ContentLabel.text = string.Empty;
        handler = null;
    }
}
