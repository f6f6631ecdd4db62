/*
 * Adds a component whose only member is an empty Main method.
 */
using System;
using UnityEngine;

[Serializable]
public class Levelendtr : MonoBehaviour
{
    public virtual void Main ()
    {
		
    }
}
