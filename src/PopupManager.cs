/*
 * Registers popups and queues requests to show or hide them. Start requires every child to carry a
 * BasePopup whose Name is not None, and throws otherwise. Each child is activated so it can set
 * itself up, and all are hidden in the first LateUpdate. Show and hide calls only queue a request,
 * and LateUpdate carries out at most one request per frame, in the order requested.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum PopupName
{
	None,
	EndGamePopup,
	PausePopup,
	MessagePopup,
	LoadingPopup,
	OptionPopup,
	TutorialPopup,
}

public class PopupManager : MonoBehaviour
{
	public static PopupManager Instance;
	Dictionary<PopupName, BasePopup> Popups = new Dictionary<PopupName, BasePopup>();
	/// <summary>
	/// Names of popups shown and not yet hidden; it lets UpdatePopup skip a show of an open popup
	/// or a hide of a closed one.
	/// </summary>
	List<PopupName> ActivePopups = new List<PopupName>();

	enum ActionPopupType
	{
		Show,
		Hide,
	}

	/// <summary>
	/// One queued request; its data and delay are used only for Show.
	/// </summary>
	class ActionPopup
	{
		public PopupName popupName { get; private set; }
		public ActionPopupType actionsType { get; private set; }
		public object data { get; private set; }

		public float delay { get; private set; }

		public ActionPopup(ActionPopupType actionsType, PopupName popup, object data = null, float delay = 0)
		{
			this.popupName = popup;
			this.actionsType = actionsType;
			this.data = data;
			this.delay = delay;
		}

	}

	List<ActionPopup> actions = new List<ActionPopup>();

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		foreach (Transform child in transform)
		{
			var popup = child.GetComponent<BasePopup>();
			if (popup == null || popup.Name == PopupName.None)
			{
				if (popup != null)
				{
					throw new ApplicationException(string.Format("Popup {0} don't have set name, please check it !!!", child.name));
				}
				else
				{
					throw new ApplicationException(string.Format("{0} isn't a popup !!!", child.name));
				}
			}
			// Two children with the same Name make Add throw.
			Popups.Add(popup.Name, popup);
			// Activated so each popup sets itself up; HideAllPopup hides them again in the first
			// LateUpdate.
			child.gameObject.SetActive(true);
		}
	}

	public void ShowPopup(PopupName name, object data = null, float delay = 0)
	{
		actions.Add(new ActionPopup(ActionPopupType.Show, name, data, delay));
	}

	public void ShowLoading(float delay = 0)
	{
		ShowPopup(PopupName.LoadingPopup, null, delay);
	}

	public void HidePopup(PopupName name)
	{
		actions.Add(new ActionPopup(ActionPopupType.Hide, name));
	}

	public void HideLoading()
	{
		HidePopup(PopupName.LoadingPopup);
	}

	void LateUpdate()
	{
		HideAllPopup();
		UpdatePopup();
	}

	bool InitAllPopup = false;

	void HideAllPopup()
	{
		if (InitAllPopup)
		{
			return;
		}
		InitAllPopup = true;
		foreach (BasePopup child in Popups.Values)
		{
			child.gameObject.SetActive(false);
		}
	}

	void UpdatePopup()
	{
		if (actions.Count > 0)
		{
			// For example, HidePopup(A) then ShowPopup(A) in one frame: the hide runs this frame
			// and the show runs in the next.
			ActionPopup action = actions[0];
			actions.RemoveAt(0);
			switch (action.actionsType)
			{
				case ActionPopupType.Hide:
					if (ActivePopups.Contains(action.popupName))
					{
						ActivePopups.Remove(action.popupName);
						Popups[action.popupName].Hide();
					}
					break;

				case ActionPopupType.Show:
					// A name with no registered popup makes the Popups lookup throw.
					if (!ActivePopups.Contains(action.popupName))
					{
						ActivePopups.Add(action.popupName);
						Popups[action.popupName].Show(action.data, action.delay);
					}
					// A show of a popup that is already open still moves it in front of its
					// siblings.
					Popups[action.popupName].transform.SetAsLastSibling();
					break;
			}
		}
	}
}
