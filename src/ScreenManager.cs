/*
 * Registers each child of Contain as a screen, keyed by the ScreenName matching its object name,
 * and calls Init on each once in Awake; a name that is no ScreenName makes Enum.Parse throw.
 * LoadScreen ignores unknown names. Otherwise, once the loading cover is opaque, it hides the
 * previous screen and shows the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ScreenName
{
	None,
	Menu,
    Play,
    About,
    Levels,
    GamePlay,
    Update,
}

public class ScreenManager : MonoBehaviour
{
	public static ScreenManager Instance;
	public Transform Contain;
	Dictionary<ScreenName, ScreenView> views = new Dictionary<ScreenName, ScreenView>();

	// Use this for initialization
	void Awake()
	{
		Instance = this;

		foreach (RectTransform child in Contain)
		{
			ScreenView view = child.GetComponent<ScreenView>();
			ScreenName name = (ScreenName)Enum.Parse(typeof(ScreenName), view.name);
			
			views.Add(name, view);

			view.Init();
		}
	}

	ScreenView oldView = null;

	public void LoadScreen(ScreenName name)
	{
		if (views.ContainsKey(name))
		{
			LoadingManager.Load(() =>
			{
				if (oldView != null)
				{
					oldView.Hide();
				}

				ScreenView screen = views[name];
				screen.Show();
				oldView = screen;
			});
		}
	}
}
