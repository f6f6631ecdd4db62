//Adjust FOV Based on Device Type (iPhone/iPad)
using UnityEngine;

/// <summary>
/// Device categories; DeviceFOV's OnEnable chooses its values from the platform and screen width.
/// </summary>
public enum FOVDeviceType
{
	None,
	iPhone,
	iPad,
	Android,
	AndroidWide
}

[System.Serializable]
public class DeviceFOV : MonoBehaviour 
{
	public Camera GUICamera;
	public float FOV_iPhone = 20;
	public float FOV_iPad = 20;
	public float FOV_Android = 20;
	public float FOV_AndroidWide = 20;
	public FOVDeviceType DebugType = FOVDeviceType.None;
	
	/// <summary>
	/// On iPhone or Android a screen wider than 1000 pixels takes the iPad or wide value, as with
	/// 1080 on Android; other platforms leave the camera unchanged.
	/// </summary>
	public void OnEnable ()
	{
    	if(Application.platform == RuntimePlatform.IPhonePlayer)
	    {
			if(Screen.width > 1000) //iPad
			{
				// An orthographic camera takes the value as its orthographicSize, a perspective
				// one as its fieldOfView.
				if(GUICamera.orthographic)
					GUICamera.orthographicSize = FOV_iPad;
				else
					GUICamera.fieldOfView = FOV_iPad;
			}else //iPhone
			{
				if(GUICamera.orthographic)
					GUICamera.orthographicSize = FOV_iPhone;
				else
					GUICamera.fieldOfView = FOV_iPhone;
			}
	    }
	    
	    if(Application.platform == RuntimePlatform.Android)
	    {
			if(Screen.width > 1000) //Wide
			{
				if(GUICamera.orthographic)
					GUICamera.orthographicSize = FOV_AndroidWide;
				else
					GUICamera.fieldOfView = FOV_AndroidWide;
			}else //Smaller
			{
				if(GUICamera.orthographic)
					GUICamera.orthographicSize = FOV_Android;
				else
					GUICamera.fieldOfView = FOV_Android;
			}
	    }
	}
}
