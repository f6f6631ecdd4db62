/*
 * Makes a one-way platform: the player passes through it until the player's lowest point is above
 * the platform's top.
 */
using UnityEngine;

[System.Serializable]
public class CloudPlatform : MonoBehaviour
{
	private GameObject player ;
	
	public void Start()
	{
		player = GameObject.Find("Player") ;
		Physics.IgnoreCollision(player.GetComponent<Collider>(), GetComponent<Collider>()) ;
	}
	
	public void Update()
	{
		// Example: platform top at 2 and player bottom at 1.6 gives 2.1, so collision turns on; at
		// 1.4 the player passes through.
		if(player.GetComponent<Collider>().bounds.min.y + 0.5f > GetComponent<Collider>().bounds.max.y)
		{
			Physics.IgnoreCollision(player.GetComponent<Collider>(), GetComponent<Collider>(), false) ;		
		}
		
		else
		{
			Physics.IgnoreCollision(player.GetComponent<Collider>(), GetComponent<Collider>()) ;	
		}
	}
}
