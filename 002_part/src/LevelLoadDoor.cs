using UnityEngine;

/// <summary>
/// The scene being played or queued, and its display name.
/// </summary>
public class LevelLoadDoor : MonoBehaviour
{
	public static string currentLevel;
	public static string LevelToLoadName;
}
