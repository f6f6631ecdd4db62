using UnityEngine;

/// <summary>
/// Counts a level's time down and tells the LevelController when it runs out. StopTimer (sent
/// when the level ends) halts it for good.
/// </summary>
public class LevelTimer : MonoBehaviour
{
	public float TimeLimit = 60;
	public SpriteText Display;

	private float timeLeft;
	private bool stopped;

	public void Start()
	{
		timeLeft = TimeLimit;
		Show();
	}

	public void Update()
	{
		if (stopped)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			stopped = true;
			LevelController.Manager.TimerUp();
		}
		Show();
	}

	public void StopTimer()
	{
		stopped = true;
	}

	// Whole seconds left, rounded up.
	private void Show()
	{
		if (Display)
			Display.Text = "" + (int)System.Math.Ceiling(timeLeft);
	}
}
