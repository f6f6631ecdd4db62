using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the scene queued in Globals "QueuedScene" once the splash label (or the ad scene that
/// stands in for the splash) has shown for a while.
/// </summary>
public class LevelSplashLoader : MonoBehaviour
{
	// Seconds of game time the splash shows before the queued scene loads.
	public float Wait = 1.5f;

	public IEnumerator Start()
	{
		yield return new WaitForSeconds(Wait);
		Application.LoadLevel(Globals.GetString("QueuedScene", "TitleMenu"));
	}
}
