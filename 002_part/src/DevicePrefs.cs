using UnityEngine;

/// <summary>
/// Device settings read across the game.
/// </summary>
public static class DevicePrefs
{
	// The same model test the web data controllers use, read afresh each time.
	public static bool OnFireTv
	{
		get { return SystemInfo.deviceModel == "Amazon AFTB"; }
	}

	// Console layout on a PC; off unless set.
	public static bool OnPCConsoleMode;

	// Keeps the title screen's debug texts and FPS counter visible; off unless set.
	public static bool ShowOnScreenDebugText;
}
