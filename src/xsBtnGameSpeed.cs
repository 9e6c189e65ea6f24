/*
 * Cycles the global game speed through a list of time scales on each button press and labels the
 * button with the matching entry. The chosen speed is kept in a static field so it can be read
 * without an instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnGameSpeed : MonoBehaviour {

  private int index = 0;

  public AudioClip sound_action;

  public float[] GameSpeed = new float[] { 1, 1.5f, 2 };

  public string[] GameSpeedLabel = new string[] { "1", "2", "3" };

  private static float currentGameSpeed = 1;

	void Start () {
    updateGameSpeed(0);
  }

  public void action() {
    updateGameSpeed(-1);
    if (sound_action != null) {
      AudioSource.PlayClipAtPoint(sound_action, Camera.main.transform.position, 0.5f);  
    }
  }

  private void updateGameSpeed(int overloadIndex) {
    if (GameSpeed != null && GameSpeed.Length > 0) {
      // A negative argument advances to the next speed, and any other value jumps to that index.
      // Past the end it wraps to 0, so with three speeds the presses give 1, 1.5, 2, then 1 again.
      if (overloadIndex < 0) {
        index++;
      }
      else {
        index = overloadIndex;
      }
      if (index < 0 || index > GameSpeed.Length - 1) {
        index = 0;
      }
      currentGameSpeed = GameSpeed[index];
    }
    Time.timeScale = currentGameSpeed;
    Transform txtTransform = transform.Find("Text");
    if (txtTransform != null) {
      Text txt = txtTransform.GetComponent<Text>();
      if (txt != null) {
        txt.text = "GSx" + GameSpeedLabel[index];
      }
    }
  }

  public static float getCurrentGameSpeed() {
    return currentGameSpeed;
  }
}
