/*
 * Writes the device model into debugText at load when that text is assigned and showDebug is on.
 */
using UnityEngine;

[System.Serializable]
public class DeviceCheck : MonoBehaviour
{
	public SpriteText debugText ;
	public SpriteText debugText1 ;
	public bool showDebug = true;
	
	public void Awake()
	{
		if(debugText != null && showDebug)
		debugText.Text = "Device Model: " + SystemInfo.deviceModel ;
	}
}
