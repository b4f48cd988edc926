/*
 * Passes the begin drag, drag and end drag events that this object receives on to a shared
 * ScrollRect. Dragging over this element therefore scrolls that view instead of stopping here. The
 * Forward methods do the same forwarding for callers that hand events in directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragInRectCtrl : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
	/// <summary>
	/// Looked up on every access, so it always follows whatever ScrollView the builder holds at
	/// that moment.
	/// </summary>
	private ScrollRect TargetScrollRect
	{
		get
		{
			return InterfaceClass.SceneBuilder.ScrollView;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		this.TargetScrollRect.OnDrag(eventData);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		this.TargetScrollRect.OnBeginDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this.TargetScrollRect.OnEndDrag(eventData);
	}

	public void ForwardBeginDrag(PointerEventData eventData)
	{
		this.TargetScrollRect.OnBeginDrag(eventData);
	}

	public void ForwardDrag(PointerEventData eventData)
	{
		this.TargetScrollRect.OnDrag(eventData);
	}

	public void ForwardEndDrag(PointerEventData eventData)
	{
		this.TargetScrollRect.OnEndDrag(eventData);
	}
}
