using UnityEngine;

public class SkateShopController : MonoBehaviour
{
	// Levels record play with the screen recorder while this is on.
	public static bool EveryplayActive = true;

	// The shop's way out: the splash then loads the queued scene (a level, a hub or TitleMenu).
	public void ExitShop()
	{
		Application.LoadLevel("LevelSplash");
	}
}
