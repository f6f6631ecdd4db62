using UnityEngine;

/// <summary>
/// One row of the server's item tables, kept in Globals.Items under its key. Type says which
/// table it came from; the values are kept as the row gave them.
/// </summary>
public class ItemInfo
{
	public ItemType Type;
	public string Name;
	public string Description;
	public int Value;

	public ItemInfo(ItemType type, string name, string description, int value)
	{
		Type = type;
		Name = name;
		Description = description;
		Value = value;
	}

	// Logged by the web data controllers as "Entry: key -- " + item.
	public override string ToString()
	{
		return Type + "|" + Name + "|" + Description + "|" + Value;
	}
}

public class WeaponInfo : ItemInfo
{
	public WeaponInfo(string name, string description, int value) : base(ItemType.WEAPON, name, description, value)
	{
	}
}

public class GizmoInfo : ItemInfo
{
	public int Value2;
	public int Value3;
	public float FloatValue;

	public GizmoInfo(string name, string description, int value, int value2, int value3, float floatValue) : base(ItemType.GIZMO, name, description, value)
	{
		Value2 = value2;
		Value3 = value3;
		FloatValue = floatValue;
	}

	public override string ToString()
	{
		return base.ToString() + "|" + Value2 + "|" + Value3 + "|" + FloatValue;
	}
}

public class AmmoInfo : ItemInfo
{
	public AmmoInfo(string name, string description, int value) : base(ItemType.AMMO, name, description, value)
	{
	}
}

public class UpgradeInfo : ItemInfo
{
	public int Value2;

	public UpgradeInfo(string name, string description, int value, int value2) : base(ItemType.UPGRADE, name, description, value)
	{
		Value2 = value2;
	}

	public override string ToString()
	{
		return base.ToString() + "|" + Value2;
	}
}

public class CoinInfo : ItemInfo
{
	public CoinInfo(string name, string description, int value) : base(ItemType.COIN, name, description, value)
	{
	}
}
