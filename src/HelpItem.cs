/*
 * Makes a UI element act as a help entry: pressing it sends its sprite, caption and description to
 * the assigned detail panel, and releasing does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HelpItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

  public string caption;

  [TextArea(3, 10)]
  public string description;

  public Sprite content;

  public HelpDetailPanel manager;

  public void OnPointerDown(PointerEventData eventData) {
    if (manager != null) {
      manager.showContent(content, caption, description);
    }
  }
  
  public void OnPointerUp(PointerEventData eventData) {
  }

}
