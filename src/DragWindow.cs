/*
 * Moves a UI element's anchored position with the pointer while it is being dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragWindow : MonoBehaviour, IDragHandler,IBeginDragHandler,IEndDragHandler
{
	private Vector2 startPosition;

	void Start()
	{
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// Keeps the grab offset so the element does not jump its anchor to the pointer.
		startPosition = eventData.position - this.GetComponent<RectTransform> ().anchoredPosition;
	}

	public void OnDrag(PointerEventData eventData)
	{

		this.GetComponent<RectTransform> ().anchoredPosition = eventData.position - startPosition;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}

	void FixedUpdate()
	{
		
	}
}
