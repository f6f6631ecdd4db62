using UnityEngine;

/// <summary>
/// Counts a level's time down and tells the LevelController when it runs out. StopTimer (sent
/// when the level ends) halts it for good.
/// </summary>
public class LevelTimer : MonoBehaviour
{
	public float TimeLimit = 60;

	private float timeLeft;
	private bool stopped;

	public void Start()
	{
		timeLeft = TimeLimit;
	}

	public void Update()
	{
		if (stopped)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			stopped = true;
			LevelController.Manager.TimerUp();
		}
	}

	public void StopTimer()
	{
		stopped = true;
	}
}
