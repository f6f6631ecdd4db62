using UnityEngine;

/// <summary>
/// A world edge in a hub; LevelSelectController moves to the neighbour world once Hit is set.
/// </summary>
public class LevelSelectCol : MonoBehaviour
{
	public bool Hit;

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
			Hit = true;
	}
}
