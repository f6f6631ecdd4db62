/*
 * Damages the player by DamageAmount on trigger entry, and offers a camera shake and sound that
 * other code calls.
 */
using UnityEngine;

[System.Serializable]
public class DetectPlayer : MonoBehaviour
{
	public float DamageAmount = 1;
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			PlayerControl.HitDirection = -1;
			// The amount is sent negated, after HitDirection is set to -1.
			LevelManager.player.SendMessage("TakeDamage", -DamageAmount);
		}
	}
	
	public void CameraShake()
	{
		LevelManager.NoiseNode.SendMessage("NoiseTimed", 0.5f);
	}
	
	public void PlaySound()
	{
		GetComponent<AudioSource>().Play();
	}
}
