/*
 * Stores the object's position in Start and sets a private active flag when ActivateBase is
 * called, as MagnetCollider does.
 */
using System;
using UnityEngine;

[Serializable]
public class MagnetBase : MonoBehaviour
{
    public float speed;
    public Transform stopPoint;
	public Vector3 startingPosition;
    private bool magnetActive;

    /// <summary>
    /// Initializing default values for public fields.
    /// </summary>
    public MagnetBase()
    {
        // speed defaults to 5 unless the inspector overrides it.
        speed = 5.0f;
    }

    public virtual void Start ()
	{
	    startingPosition = transform.position;
    }
	
	public virtual void ActivateBase ()
	{
	    magnetActive = true;
    }

    public virtual void Main ()
    {
		
    }
}
