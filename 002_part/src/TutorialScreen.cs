/*
 * Each frame, eases a transform's X toward a target chosen by a static screen index.
 */
using UnityEngine;

[System.Serializable]
public class TutorialScreen : MonoBehaviour
{
	public Transform ScreenController;
	float NewPositionX;
	/// <summary>
	/// Static, so every instance shares one index.
	/// </summary>
	[System.NonSerialized]
    public static int ScreenPosition;
	public void  Awake ()
	{
		ScreenPosition = 0;
    }

	public void  Update ()
	{
		// Indexes outside 0 to 5 leave the previous target unchanged.
		if (ScreenPosition == 0)
		{
			NewPositionX = -200;
		}
		else if (ScreenPosition == 1)
		{
			NewPositionX = 0;
		}
		else if (ScreenPosition == 2)
		{
			NewPositionX = 200;
		}
		else if (ScreenPosition == 3)
		{
			NewPositionX = 400;
		}
		else if (ScreenPosition == 4)
		{
			NewPositionX = 600;
		}
		else if (ScreenPosition == 5)
		{
			NewPositionX = 800;
		}
		Vector3 position = ScreenController.position;
		// At 60 fps, 5/60 closes about 8% of the remaining gap each frame.
		position.x = Mathf.Lerp(ScreenController.position.x, NewPositionX, Time.deltaTime * 5);
		ScreenController.position = position;
	}
}
