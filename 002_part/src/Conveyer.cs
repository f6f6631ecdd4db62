/*
 * Pushes every touching body along its own local x axis with force 10 times Direction.
 */
using UnityEngine;

[System.Serializable]
public class Conveyer : MonoBehaviour
{
	public int Direction = 1;
	
    public void OnCollisionStay(Collision collision) {
        // The other object needs a Rigidbody or this line throws.
        collision.gameObject.GetComponent<Rigidbody>().AddRelativeForce(10 * Direction, 0, 0);
    }
}
