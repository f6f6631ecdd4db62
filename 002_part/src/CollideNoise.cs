/*
 * Plays this object's sound when a PlayerProjectile hits it, at most once every 0.5 seconds.
 */
using UnityEngine;

[System.Serializable]
public class CollideNoise : MonoBehaviour
{
	private float nextFire;
    public void OnCollisionEnter (Collision collision) 
    {
		if(collision.gameObject.CompareTag("PlayerProjectile") && Time.time>nextFire)
		{
			nextFire = Time.time + 0.5f;
        	GetComponent<AudioSource>().Play();
		}
    }
}
