using UnityEngine;

/// <summary>
/// Shakes its object around its resting place for a time, then puts it back.
/// </summary>
public class CameraNoise : MonoBehaviour
{
	public float Amplitude = 0.2f;

	private Vector3 rest;
	private float endTime;
	private bool shaking;

	public void NoiseTimed(float seconds)
	{
		if (!shaking)
			rest = transform.localPosition;
		shaking = true;
		endTime = Time.time + seconds;
	}

	public void Update()
	{
		if (!shaking)
			return;
		if (Time.time >= endTime)
		{
			shaking = false;
			transform.localPosition = rest;
			return;
		}
		transform.localPosition = new Vector3(rest.x + Random.Range(-Amplitude, Amplitude), rest.y + Random.Range(-Amplitude, Amplitude), rest.z);
	}
}
