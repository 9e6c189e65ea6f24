/*
 * Shows a help entry in a detail panel by pushing a sprite, caption and description into UI
 * elements, skipping each element whose reference is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDetailPanel : MonoBehaviour {

  public Text txtCaption;

  public Text txtDescription;

  public Image content;

  public void showContent(Sprite sprite, string caption, string description) {
    if (content != null) {
      // A null sprite leaves both the image and its tint unchanged; otherwise the tint is reset to
      // white so the sprite shows its own colors.
      if (sprite != null) {
        Color color = content.color;
        if (color != Color.white) {
          color = Color.white;
          content.color = color;
        }
        content.sprite = sprite;
      }
    }

    if (txtCaption != null) {
      txtCaption.text = caption;
    }

    if (txtDescription != null) {
      txtDescription.text = description;
    }
  }
}
