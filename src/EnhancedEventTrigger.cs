/*
 * Lets code subscribe to begin-drag, drag, pointer-down and pointer-up as C# events. Each override
 * first runs the base EventTrigger entries, then raises its event with the pointer data wrapped in
 * EventTriggerEventArgs.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class EnhancedEventTrigger : EventTrigger {
	public event EventHandler<EventTriggerEventArgs> BeginDragHandler;
	public event EventHandler<EventTriggerEventArgs> DragHandler;
	public event EventHandler<EventTriggerEventArgs> PointerDownHandler;
	public event EventHandler<EventTriggerEventArgs> PointerUpHandler;

	public override void OnBeginDrag(PointerEventData eventData)
	{
		// Calling the base first keeps inspector-configured entries firing before the C#
		// subscribers.
		base.OnBeginDrag (eventData);
		if(BeginDragHandler != null)
		{
			BeginDragHandler(this, new EventTriggerEventArgs(eventData));
		}
	}

	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag (eventData);
		if(DragHandler != null)
		{
			DragHandler(this, new EventTriggerEventArgs(eventData));
		}
	}
	
	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown (eventData);
		if(PointerDownHandler != null)
		{
			PointerDownHandler(this, new EventTriggerEventArgs(eventData));
		}
	}
	
	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp (eventData);
		if(PointerUpHandler != null)
		{
			PointerUpHandler(this, new EventTriggerEventArgs(eventData));
		}
	}
}

/// <summary>
/// Event args that carry the pointer data of the UI event that raised the handler.
/// </summary>
public class EventTriggerEventArgs : System.EventArgs
{
	public PointerEventData PointerEvent;
	public EventTriggerEventArgs(PointerEventData pointerEvent)
	{
		this.PointerEvent = pointerEvent;
	}
}
