using UnityEngine.UI;
using UnityEngine;

public class xsGameOver : MonoBehaviour {

    // Use this for initialization
    void Start() {
        // Only shows the banner; this screen sets no text.
        AdController.showBanner();
   }
}
