/*
 * Forwards ActivateMagnet to the MagnetBase on MagnetAnchor by calling its ActivateBase.
 */
using System;
using UnityEngine;

[Serializable]
public class MagnetCollider : MonoBehaviour
{
	public Transform MagnetAnchor;

	public virtual void ActivateMagnet ()
	{
		((MagnetBase) MagnetAnchor.GetComponent(typeof(MagnetBase))).ActivateBase();
	}

    public virtual void Main ()
    {
    }
}
