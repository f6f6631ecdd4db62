/*
 * Once Main starts the repeating call, rotates the object about z by stepSize degrees every
 * animationRate seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingIndicator : MonoBehaviour
{
    public int stepSize;
	public float animationRate;

	public LoadingIndicator ()
	{
		// With these defaults, twelve steps of -30 degrees at 0.1 s each make a full clockwise
		// turn every 1.2 s.
		stepSize = - 30;
        animationRate = 0.1f;
    }

	public virtual void StepRotate ()
	{
		Vector3 tempRoation = transform.localEulerAngles;
		tempRoation.z = (transform.localEulerAngles.z + stepSize);
		transform.localEulerAngles = tempRoation;
	}

	public virtual void Main ()
	{
		InvokeRepeating ("StepRotate", animationRate, animationRate);
    }
}
