/*
 * Hides this object's children at start and shows them on the first trigger entry; nothing hides
 * them again.
 */
using UnityEngine;

[System.Serializable]
public class CullingTriggerNoExit : MonoBehaviour
{
	private Transform[] transforms = new Transform[0];
	
	public void Start()
	{
		transforms = GetComponentsInChildren<Transform>();
		ActivateObjects(false);
	}
	
	public void OnTriggerEnter()
	{
		ActivateObjects(true);
	}
	
	public void ActivateObjects(bool TurnOn)
	{
		foreach(Transform t in transforms)
		{
			if (t != null && t.name != this.name) {
				t.gameObject.active = TurnOn;
			}
		}
	}
}
