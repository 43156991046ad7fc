/*
 * Editable line whose ends are StarEditor objects; setting either end also points the base
 * DrawLine's From or To at that star's transform, and clicks are forwarded through OnClickHandler.
 */
using System;
using UnityEngine.EventSystems;

public class LineEditor : DrawLine,IPointerClickHandler
{

	private StarEditor _starFrom;
	public  StarEditor StarFrom{
		get {
			return this._starFrom;
		}
		set {
			this._starFrom = value;
			if(this._starFrom != null){
				this.From = this._starFrom.transform;
			}
		}
	}

	private StarEditor _starTo;
	public StarEditor StarTo{
		get {
			return this._starTo;
		}
		set {
			this._starTo = value;
			if(this._starTo != null){
				this.To = this._starTo.transform;
			}
		}
	}

	public Line Line{
		get {
			// Built fresh on each read from the current star IDs; both ends must be set.
			return new Line(StarFrom.Star.ID, StarTo.Star.ID);
		}
	}


	public bool ContainStar(StarEditor star){
		// An unfinished line counts as containing any star, so ClearLineWithStar removes it too.
		if (StarTo == null || this.StarFrom == null) return true;
		if(StarTo == star || StarFrom == star) return true;
		return false;
	}



	#region Event

	public event Action<LineEditor> OnClickHandler;

	public override void Dispose ()
	{
		base.Dispose ();
		this.OnClickHandler = null;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (this.OnClickHandler != null) {
			this.OnClickHandler(this);
		}
	}

	#endregion
}
