using UnityEngine;

// Gun ids, the values of PlayerControl.CurrentGun and the "CurrentGun" pref.
public enum Wep { Default, Laser, Shotgun, DoubleLaser, Bazooka }

/// <summary>
/// The player object's state and the messages the level sends it. Health starts at the
/// "MaxPlayerHealth" pref and is shown on LevelController.HealthMeter as a fraction of it.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public static int TotalCoins;
	public static int HitDirection;
	// Set by the chance box for the next try; cleared there when the player goes to the map.
	public static int RetryBonusModifier;
	public static bool PlayerDead;
	// Cleared by the controllers when the player leaves or replays a level.
	public static bool Halfway;
	public static int CurrentGun;

	// One gun object per Wep id; ChangeGun shows the one for CurrentGun.
	public GameObject[] Guns = new GameObject[0];

	private float health;
	private float maxHealth;

	public void Awake()
	{
		PlayerDead = false;
		TotalCoins = 0;
		HitDirection = 0;
		CurrentGun = PlayerPrefs.GetInt("CurrentGun");
		ChangeGun();
	}

	// After every Awake, so the level's HealthMeter is set.
	public void Start()
	{
		UpdateHealthMeter(100);
	}

	// amount is negative for damage.
	public void TakeDamage(float amount)
	{
		if (PlayerDead)
			return;
		health = Mathf.Clamp(health + amount, 0, maxHealth);
		ShowHealth();
		if (health <= 0)
			ExplodePlayer();
	}

	public void ExplodePlayer()
	{
		if (PlayerDead)
			return;
		PlayerDead = true;
		if (LevelController.Manager)
			LevelController.Manager.DeadRoboto();
	}

	// Sets health to percent of the current max, 100 filling it.
	public void UpdateHealthMeter(int percent)
	{
		maxHealth = PlayerPrefs.GetInt("MaxPlayerHealth");
		health = maxHealth * percent / 100f;
		ShowHealth();
	}

	public void ChangeGun()
	{
		for (int i = 0; i < Guns.Length; i++)
		{
			if (Guns[i])
				Guns[i].SetActive(i == CurrentGun);
		}
	}

	private void ShowHealth()
	{
		if (LevelController.HealthMeter)
			LevelController.HealthMeter.Value = maxHealth > 0 ? health / maxHealth : 0;
	}
}
