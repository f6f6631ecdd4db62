using UnityEngine;

/// <summary>
/// Publishes the scene's player object and camera noise node for the level's components; a hub
/// (LevelSelect_W0..3) also records its world as the current one.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public CameraNoise Noise;

	public static GameObject player;
	public static GameObject NoiseNode;

	public void Awake()
	{
		player = GameObject.Find("Player");
		NoiseNode = Noise ? Noise.gameObject : null;
		if (Application.loadedLevelName.StartsWith("LevelSelect_W"))
			Globals.WorldMap = int.Parse(Application.loadedLevelName.Substring(13));
	}
}
