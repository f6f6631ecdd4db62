using UnityEngine;

/// <summary>
/// Shows a saved option as a step: MusicVolume runs 0 to 1 in steps of 0.2 (six steps),
/// CameraDistance 0.9 to 1 in steps of 0.05 (three). The step object of that index is shown,
/// the others hidden.
/// </summary>
public class SettingIndicator : MonoBehaviour
{
	// "MusicVolume" or "CameraDistance".
	public string Setting = "MusicVolume";
	public GameObject[] Steps = new GameObject[0];

	public void Start()
	{
		SetIndicatorImage();
	}

	public void SetIndicatorImage()
	{
		float value = PlayerPrefs.GetFloat(Setting);
		float step = (Setting == "CameraDistance") ? (value - 0.9f) / 0.05f : value / 0.2f;
		int index = (int)(step + 0.5f);
		for (int i = 0; i < Steps.Length; i++)
		{
			if (Steps[i])
				Steps[i].SetActive(i == index);
		}
	}
}
