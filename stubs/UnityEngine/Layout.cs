// Part of the game engine stand-in, written for this project: the grid layout group that the game's
// scenes put on the containers of spawned tiles and page dots, with only what the host sets.
using System;

namespace UnityEngine.UI
{
	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;

		/// <summary>
		/// The layout pass: the active children, in rows from the top left corner of this rect, as
		/// many cells to a row as fit in its width.
		/// </summary>
		internal void Arrange()
		{
			var area = ((RectTransform)transform).rect;
			int columns = Math.Max(1, (int)((area.width + spacing.x) / (cellSize.x + spacing.x)));
			int index = 0;
			foreach (var child in transform.children)
			{
				if (!child.gameObject.activeSelf) continue;
				var cell = (RectTransform)child;
				cell.sizeDelta = cellSize;
				float x = area.x + index % columns * (cellSize.x + spacing.x) + cell.pivot.x * cellSize.x;
				float y = area.y + area.height - index / columns * (cellSize.y + spacing.y) - (1 - cell.pivot.y) * cellSize.y;
				cell.localPosition = new Vector3(x, y, cell.localPosition.z);
				index++;
			}
		}
	}
}
