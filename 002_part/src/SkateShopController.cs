using UnityEngine;

public class SkateShopController : MonoBehaviour
{
	// Levels record play with the screen recorder while this is on.
	public static bool EveryplayActive = true;
}
