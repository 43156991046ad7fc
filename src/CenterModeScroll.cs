/*
 * Snaps a scrolling container so that one chosen child lands on the target's origin.
 * ThreadFindMinDistance is a coroutine that measures children outward from the middle, a pair per
 * frame, and then passes the closest to CenterIndex. CenterIndex raises OnCenterIndexHandler and
 * tweens the container by that child's offset. StopALLCenter kills tweens still running on the
 * container.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CenterModeScroll
{
	private RectTransform target;
	private RectTransform container;
	private IList<RectTransform> listChild;

	public System.Action<int> OnCenterIndexHandler;

	public CenterModeScroll (RectTransform target, RectTransform container, IList<RectTransform> listChild)
	{
		this.target = target;
		this.container = container;
		this.listChild = listChild;
	}
	
	public void CenterIndex(int index)
	{
		if(index < 0 || index >= listChild.Count)
			return;

		if(OnCenterIndexHandler != null) 
		{
			OnCenterIndexHandler(index);
		}
		OnCenterObject(listChild[index]);
	}
	
	public IEnumerator ThreadFindMinDistance()
	{
		if(listChild.Count > 0)	
		{
			float minDistance = Vector3.Distance(Vector3.zero, PositionInsiteRectTranform(target, listChild[listChild.Count / 2]));
			int mid = listChild.Count / 2;
			int minIndex = listChild.Count / 2;

			bool left = true;
			bool right = true;
			int count = 0;
			do 
			{
				count ++;
				if(left) 
				{
					if(mid - count >= 0)
					{
						float tempMinDistance = Vector3.Distance(Vector3.zero, PositionInsiteRectTranform(target, listChild[mid - count]));
						if(tempMinDistance < minDistance)
						{
							minIndex = mid - count;
							minDistance = tempMinDistance;
						}
					}
					else
					{
						left = false;
					}
				}

				if(right) 
				{
					if(mid + count < listChild.Count)
					{
						float tempMinDistance = Vector3.Distance(Vector3.zero, PositionInsiteRectTranform(target, listChild[mid + count]));
						if(tempMinDistance < minDistance)
						{
							minIndex = mid + count;
							minDistance = tempMinDistance;
						}
					}
					else
					{
						right = false;
					}
				}

				yield return null;
			} while(left || right);
			
			
			CenterIndex(minIndex);
		}
	}
	
	private Vector2 PositionInsiteRectTranform(RectTransform rt, RectTransform target)
	{
		return rt.InverseTransformPoint(target.position);
	}
	
	protected virtual void OnCenterObject(RectTransform rt)
	{
		// Moving the container by minus the child's position in target space puts that child on
		// the target's origin.
		TweenView.AnchoredMove(container, container.anchoredPosition - PositionInsiteRectTranform(target, rt), 0.3f).SetEaseType(DG.Tweening.Ease.InOutQuad).Start();
	}

	public void StopALLCenter() {
		TweenView.KillAllTweens(container);
	}
}
