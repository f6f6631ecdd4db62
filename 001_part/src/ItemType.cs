/*
 * Declares the enum of five item categories.
 */
using UnityEngine;

/// <summary>
/// Members get implicit values 0 to 4 in declaration order, WEAPON first.
/// </summary>
public enum ItemType { WEAPON, GIZMO, AMMO, UPGRADE, COIN }
