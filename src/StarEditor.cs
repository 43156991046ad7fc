/*
 * Draggable star in the editor that keeps a Star model synced to its position and reports plain
 * clicks to MakeStarEditor. Pointer-down resets the drag flag and stores the offset, so a click
 * that follows a drag is ignored and dragging keeps the grab point under the mouse.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StarEditor : MonoBehaviour,IPointerClickHandler,IBeginDragHandler,IEndDragHandler,IDragHandler,IPointerDownHandler
{

	private bool _isDraw;
	private Star _star;
	public Star Star{
		get {
			if(this._star == null ){
				this._star = new Star();
			}

			if(this.transform != null){
				// The cast truncates toward zero: 12.7 becomes 12, -3.6 becomes -3.
				this._star.X = (int)this.transform.localPosition.x;
				this._star.Y = (int)this.transform.localPosition.y;
			}

			return this._star;
		}

	}

	void Start(){
	}

	public void Init(int id){
		this.Star.SetID(id);
	}

	#region Event

	public void Dispose(){
		Destroy(this.gameObject);
		this.OnClickHandler = null;
	}

	public event Action<StarEditor> OnClickHandler;

	public void OnPointerClick (PointerEventData eventData)
	{
		if (OnClickHandler != null && !_isDraw) {
			OnClickHandler(this);
		}
	}
	#endregion
	
	#region Drag
	
	private Vector3 _offsetStar; 
	public void OnBeginDrag (PointerEventData eventData)
	{
		_isDraw = true;
	}
	
	public void OnEndDrag (PointerEventData eventData)
	{
				// Ending a drag makes this the editor's current star.
				MakeStarEditor.Instance.StarCurrent = this;
	}
	
	public void OnDrag (PointerEventData eventData)
	{
		this.transform.localPosition = MakeStarEditor.MousePosition + _offsetStar;
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		_isDraw = false;
		_offsetStar = this.transform.localPosition - MakeStarEditor.MousePosition;
	}
	
	#endregion
}
