/*
 * Lets the pointer drag a UI element around. Awake adds an EventTrigger with a Drag entry that
 * calls OnDrag. OnDrag moves the element by the pointer delta, but only when the new position
 * stays strictly inside the viewport of CameraUtils.main.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnevan.Controller.Services.DevService {

  [RequireComponent(typeof(RectTransform))]
  public class Draggable : MonoBehaviour {
    private RectTransform rectTransform;

    public void Awake() {
      rectTransform = GetComponent<RectTransform>();
      EventTrigger eventTrigger = gameObject.AddComponent<EventTrigger>();
      var pointerDrag = new EventTrigger.Entry();
      pointerDrag.eventID = EventTriggerType.Drag;
      pointerDrag.callback = new EventTrigger.TriggerEvent();
      pointerDrag.callback.AddListener(this.OnDrag);
      List.AddIfNotPresent(eventTrigger.triggers, pointerDrag);
    }

    public void OnDrag(BaseEventData eventData) {
      PointerEventData pointerEventData = eventData as PointerEventData;
      if (pointerEventData == null) { return; }
      Vector3 newPosition = rectTransform.position;
      newPosition.x += pointerEventData.delta.x;
      newPosition.y += pointerEventData.delta.y;
      Vector3 viewportPosition = CameraUtils.main.ScreenToViewportPoint(newPosition);
      // A step that would reach or cross an edge is dropped whole: at viewport x 0.99, a move to
      // 1.01 leaves the element where it was.
      if (viewportPosition.x > 0 && viewportPosition.x < 1 && viewportPosition.y > 0 && viewportPosition.y < 1) {
        rectTransform.position = newPosition;
      }
    }
  }
}
