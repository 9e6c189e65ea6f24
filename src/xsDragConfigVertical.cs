/*
 * Binds a Slider to the vertical drag offset. Start loads the saved value, or xsIni's current
 * value if none is saved, then refreshes the icon panel preview on each change. The value only
 * reaches xsIni and PlayerPrefs when updateDragConfig is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsDragConfigVertical : MonoBehaviour {
	
	private Slider slider;
	public GameObject iconPanel; 
	
	// Use this for initialization
	void Start () {
		slider = GetComponent<Slider>();
		if(slider != null){
			
			float value = xsIni.P_ITEM_DRAG_SPACE_VERTICAL;
			if(PlayerPrefs.HasKey(xsIni.KEY_ITEM_DRAG_SPACE_VERTICAL)){
				value = PlayerPrefs.GetFloat(xsIni.KEY_ITEM_DRAG_SPACE_VERTICAL);
			}
						
			slider.value = value;			
			
			// The listener is only added when a Slider exists, but the preview is refreshed once
			// either way.
			slider.onValueChanged.AddListener(delegate {onValueChanged();});
		
		}
		
		onValueChanged();
	}
	
	public void onValueChanged () {
		if(iconPanel != null){
			xsDragConfigIconPanel config = iconPanel.GetComponent<xsDragConfigIconPanel>();
			if(config != null){
				config.updatePosition();
			}
		}
	}
	
	public void updateDragConfig(){
		// The write is skipped when the slider still equals the stored value, so an unchanged
		// slider saves nothing.
		if(slider.value != xsIni.P_ITEM_DRAG_SPACE_VERTICAL){
			xsIni.P_ITEM_DRAG_SPACE_VERTICAL = slider.value;
			PlayerPrefs.SetFloat(xsIni.KEY_ITEM_DRAG_SPACE_VERTICAL, slider.value);
		}
	}
	
	public float getValue(){
		if(slider != null){
			return slider.value;
		}
		return 0;
	}
}
