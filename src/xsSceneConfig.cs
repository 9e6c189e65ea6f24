/// <summary>
/// Static string fields naming the mission, over, complete and selection scenes.
/// </summary>
public class xsSceneConfig
{
    public static string SCENE_NAME_MISSION = "Zone";
    public static string SCENE_NAME_OVER = "ZoneOver";
    public static string SCENE_NAME_COMPLETE = "ZoneComplete";
    public static string SCENE_NAME_SELECTION = "ZoneSelection";
}
