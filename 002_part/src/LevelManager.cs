using UnityEngine;

/// <summary>
/// Publishes the scene's player object and camera noise node for the level's components.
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
	}
}
