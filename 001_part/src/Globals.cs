using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide data shared by every scene: the item tables the web data controllers fill, the
/// more-games entry, the current world, and string values kept for the next scene. Memory only,
/// nothing is saved.
/// </summary>
public static class Globals
{
	public static Dictionary<string, ItemInfo> Items = new Dictionary<string, ItemInfo>();
	public static Dictionary<string, int> WorldGoldGearRequirement = new Dictionary<string, int>();
	public static Dictionary<string, float> DropChance = new Dictionary<string, float>();

	public static Texture2D MoreGamesInternalImage;
	public static string MoreGamesInternalLink;

	// World 0..3, the LevelSelect_W scene the map buttons go back to; set as a hub loads.
	public static int WorldMap;

	private static Dictionary<string, string> strings = new Dictionary<string, string>();

	public static string GetString(string key, string defaultValue)
	{
		string value;
		return strings.TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		strings[key] = value;
	}
}
