using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Box with the centred level's name and its completed/all constellations.
/// </summary>
public class LevelBoxInfo : MonoBehaviour
{
	public Text NameLabel;
	public Text StarLabel;

	public void ShowData(LevelData level)
	{
		if (level == null)
		{
			Hide();
			return;
		}

		gameObject.SetActive(true);
		NameLabel.text = level.Name;
		StarLabel.text = level.CompletedCount + "/" + level.ListStar.Count;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
