/*
 * Hides this object's children at start, shows them while something is inside the trigger and
 * hides them again on exit.
 */
using UnityEngine;

[System.Serializable]
public class CullingTrigger : MonoBehaviour
{
	private Transform[] transforms = new Transform[0];
	
	public void Start()
	{
		// Collected before deactivating, because the children must already be in the array for
		// later reactivation.
		transforms = GetComponentsInChildren<Transform>();
		ActivateObjects(false);
	}
	
	public void OnTriggerEnter()
	{
		ActivateObjects(true);
	}
	
	public void OnTriggerExit()
	{
		ActivateObjects(false);
	}
	
	
	public void ActivateObjects(bool TurnOn)
	{
		foreach(Transform t in transforms)
		{
			// Skips the trigger itself and any child sharing its name.
			if (t != null && t.name != this.name) {
				t.gameObject.active = TurnOn;
			}
		}
	}
}
