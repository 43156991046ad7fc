using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of the level list: the level's name and a button that selects it.
/// </summary>
public class LevelItem : MonoBehaviour
{
	public Text NameLabel;
	public EnhancedButton SelectButton;

	Action<LevelData> onSelect;

	public LevelData Level { get; private set; }

	void Awake()
	{
		// Once per instance; pooled items keep the subscription.
		SelectButton.ClickHandler += OnSelectButtonClickHandler;
	}

	public void UpdateLevelItem(LevelData data, Action<LevelData> onSelect)
	{
		Level = data;
		this.onSelect = onSelect;
		NameLabel.text = data != null ? data.Name : string.Empty;
	}

	public void Dispose()
	{
		onSelect = null;
		PoolManager.Despawn(gameObject);
	}

	void OnSelectButtonClickHandler(object sender, EventArgs e)
	{
		if (onSelect != null && Level != null)
		{
			onSelect(Level);
		}
	}
}
