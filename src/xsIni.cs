/// <summary>
/// Holds the drag offsets in screen pixels, defaulting to 50 each, with their PlayerPrefs keys and
/// resource path strings. init replaces each offset only when its key has been saved;
/// xsDragController reads these fields every frame.
/// </summary>
public class xsIni  {
	
	public static string KEY_ITEM_DRAG_SPACE_VERTICAL = "KEY_ITEM_DRAG_SPACE_VERTICAL";
	public static float P_ITEM_DRAG_SPACE_VERTICAL = 50;
	
	public static string KEY_ITEM_DRAG_SPACE_HORIZONTAL = "KEY_ITEM_DRAG_SPACE_HORIZONTAL";
	public static float P_ITEM_DRAG_SPACE_HORIZONTAL = 50;
    public static string PATH_MATERIAL_UI = "Materials/UI";
    public static string PATH_MATERIAL_WEAPON = "Materials/Weapon";
    public static string PATH_IMAGES = "Images";
	
	public static void init(){
		
		if(UnityEngine.PlayerPrefs.HasKey(KEY_ITEM_DRAG_SPACE_VERTICAL)){
			P_ITEM_DRAG_SPACE_VERTICAL = UnityEngine.PlayerPrefs.GetFloat(KEY_ITEM_DRAG_SPACE_VERTICAL);
		}
		
		if(UnityEngine.PlayerPrefs.HasKey(KEY_ITEM_DRAG_SPACE_HORIZONTAL)){
			P_ITEM_DRAG_SPACE_HORIZONTAL = UnityEngine.PlayerPrefs.GetFloat(KEY_ITEM_DRAG_SPACE_HORIZONTAL);
		}
	}
}
