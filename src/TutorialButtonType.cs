/*
 * Never uses console buttons; localizes keys with the "_PC" suffix.
 */
using UnityEngine;

public static class TutorialButtonType
{
	public static bool UseConsoleButtons => false;

	public static string GetButtonType(string baseKey)
	{
		return Loca.Get(baseKey + "_PC");
	}
}
