/*
 * Deactivates this object at load when the OnFireTv flag is set.
 */
using UnityEngine;

[System.Serializable]
public class ConsleMode : MonoBehaviour
{
	public void Awake()
	{
		if(DevicePrefs.OnFireTv)	
			gameObject.SetActive(false);
	}
}
