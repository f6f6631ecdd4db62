/*
 * Removes this entry from the scroll list when Globals.Items is null or has no key equal to the
 * game object's name, checked one frame after start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CheckIfInfoForNewItemIsAvailable : MonoBehaviour
{
	public UIScrollList ListManager;
	public string GameKey;
	
	public IEnumerator Start () 
	{
		yield return new WaitForSeconds(0);
		if(Globals.Items == null || !Globals.Items.ContainsKey(name))
		{
			if(transform.parent != null)
			{
				ListManager.RemoveItem((IUIListObject)GetComponent(typeof(IUIListObject)), true);
			}
		}
	}
}
