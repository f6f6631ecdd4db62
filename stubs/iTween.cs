// Stand-in for the iTween tween library. A tween is a component on its target that moves one value
// (material alpha, position, scale, or sound volume and pitch) from where it was at launch to the
// goal over "time" seconds of game time, linearly whatever the ease type, then sends "oncomplete"
// to "oncompletetarget" (default the target) and removes itself. Written from the game's calls.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Accepted and ignored: every tween eases linearly.
	public enum EaseType
	{
	}

	private enum Kind
	{
		Fade,
		Move,
		Scale,
		Audio
	}

	private string tweenName = "";
	private Kind kind;
	private bool isLocal;
	// Fade: x is the alpha. Audio: x is the volume, y the pitch.
	private Vector3 from;
	private Vector3 to;
	private float time;
	private float elapsed;
	private string onComplete;
	private GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Material material = MaterialOf(target);
		float alpha = material != null ? material.color.a : 1f;
		Launch(target, args, Kind.Fade, new Vector3(alpha, 0f, 0f), new Vector3(Number(args, "alpha", alpha), 0f, 0f));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args.Contains("islocal") && System.Convert.ToBoolean(args["islocal"]);
		Vector3 start = local ? target.transform.localPosition : target.transform.position;
		Vector3 goal = args.Contains("position") ? (Vector3)args["position"] : start;
		iTween tween = Launch(target, args, Kind.Move, start, goal);
		tween.isLocal = local;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.localScale;
		Vector3 goal = args.Contains("scale") ? (Vector3)args["scale"] : start;
		Launch(target, args, Kind.Scale, start, goal);
	}

	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		AudioSource source = target.GetComponent<AudioSource>();
		Vector3 start = source != null ? new Vector3(source.volume, source.pitch, 0f) : new Vector3(volume, pitch, 0f);
		Launch(target, Hash("time", time), Kind.Audio, start, new Vector3(volume, pitch, 0f));
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.tweenName == name)
			{
				tween.enabled = false;
				Destroy(tween);
			}
		}
	}

	private static iTween Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.time = Number(args, "time", 1f);
		tween.tweenName = args.Contains("name") ? (string)args["name"] : "";
		tween.onComplete = args.Contains("oncomplete") ? (string)args["oncomplete"] : null;
		tween.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		return tween;
	}

	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : fallback;
	}

	private static Material MaterialOf(GameObject target)
	{
		Renderer renderer = target.renderer;
		return renderer != null ? renderer.material : null;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		Apply(Vector3.Lerp(from, to, t));
		if (t < 1f)
		{
			return;
		}
		enabled = false;
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
		{
			onCompleteTarget.SendMessage(onComplete);
		}
		Destroy(this);
	}

	private void Apply(Vector3 value)
	{
		switch (kind)
		{
		case Kind.Fade:
			Material material = MaterialOf(gameObject);
			if (material != null)
			{
				Color color = material.color;
				color.a = value.x;
				material.color = color;
			}
			break;
		case Kind.Move:
			if (isLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
			break;
		case Kind.Scale:
			transform.localScale = value;
			break;
		case Kind.Audio:
			AudioSource source = GetComponent<AudioSource>();
			if (source != null)
			{
				source.volume = value.x;
				source.pitch = value.y;
			}
			break;
		}
	}
}
