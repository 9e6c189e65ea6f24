// Zone1 .. Zone7: a mission (built in the next step).
using UnityEngine;

public static partial class Scenes
{
	static void BuildMission(int mission)
	{
	}
}
