// Replacement of the iTween tweening library, written from its callers in this project: only
// Hash, EaseType and ValueTo. The tween is a component on its target, run by the player loop.
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad
	}

	private Hashtable args;
	private float elapsed = 0;

	/// <summary>
	/// Pairs up key, value, key, value ... into a table.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// After "delay" seconds, eases a float or a Rect from "from" to "to" over "time" seconds. Each
	/// frame sends "onupdate" with { value, "onupdateparams2" } to the target; the last value is
	/// exactly "to", then "oncomplete" is sent with "oncompleteparams".
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = args.ContainsKey("delay") ? (float)args["delay"] : 0;
		if (elapsed < delay)
		{
			return;
		}
		float time = (float)args["time"];
		float t = time > 0 ? (elapsed - delay) / time : 1;
		object value = args["to"];
		if (t < 1)
		{
			float eased = Ease((EaseType)args["easetype"], t);
			if (value is Rect)
			{
				Rect from = (Rect)args["from"];
				Rect to = (Rect)value;
				value = new Rect(Lerp(from.x, to.x, eased), Lerp(from.y, to.y, eased), Lerp(from.width, to.width, eased), Lerp(from.height, to.height, eased));
			}
			else
			{
				value = Lerp((float)args["from"], (float)value, eased);
			}
		}
		gameObject.SendMessage((string)args["onupdate"], new object[] { value, args["onupdateparams2"] });
		if (t >= 1)
		{
			Destroy(this);
			gameObject.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	private static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	private static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return 1 - (1 - t) * (1 - t);
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			default:
				return t;
		}
	}
}
