// Stand-in for iTween (Bob Berkebile's tweening library): Hash, MoveTo, ScaleTo and ShakePosition, interpolated over time by an iTween component's Update on the target, with oncomplete/onupdate/onstart sent by name.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component on the target object. A new tween of the same kind on the
/// same object replaces the running one. Keys are read case-insensitively; "time" defaults to 1
/// second, "delay" to 0 and "easetype" to easeOutExpo. Positions are world positions unless
/// "islocal" is true.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutExpo,
		linear,
		easeOutBack,
		easeInBack,
		easeOutBounce,
	}

	enum TweenKind
	{
		Move,
		Scale,
		Shake,
	}

	static readonly List<iTween> running = new List<iTween>();

	TweenKind kind;
	Hashtable args;
	float time = 1f;
	float delay;
	float elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal;
	bool ignoreTimeScale;
	bool started;
	bool finished;
	Vector3 from;
	Vector3 to;

	/// <summary>
	/// Pairs the arguments as key, value, key, value. A trailing key without a value is dropped.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if(args.Length % 2 != 0)
		{
			Debug.Log("iTween.Hash: an odd number of arguments was given; the last one is dropped.");
		}
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, TweenKind.Move, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, TweenKind.Scale, args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, TweenKind.Shake, args);
	}

	static void Launch(GameObject target, TweenKind kind, Hashtable args)
	{
		if(target == null)
		{
			return;
		}

		Hashtable clean = new Hashtable();
		if(args != null)
		{
			foreach(DictionaryEntry entry in args)
			{
				clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
			}
		}

		for(int i = running.Count - 1; i >= 0; i--)
		{
			iTween other = running[i];
			if(other == null || other.finished)
			{
				running.RemoveAt(i);
			}
			else if(other.gameObject == target && other.kind == kind)
			{
				other.Finish(false);
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = clean;
		tween.ReadArguments();
		running.Add(tween);
	}

	void ReadArguments()
	{
		if(args.Contains("time"))
		{
			time = System.Convert.ToSingle(args["time"]);
		}
		if(args.Contains("delay"))
		{
			delay = System.Convert.ToSingle(args["delay"]);
		}
		if(args.Contains("easetype"))
		{
			object value = args["easetype"];
			if(value is EaseType)
			{
				easeType = (EaseType)value;
			}
			else if(value != null)
			{
				try
				{
					easeType = (EaseType)System.Enum.Parse(typeof(EaseType), value.ToString(), true);
				}
				catch(System.ArgumentException)
				{
					Debug.Log("iTween: unknown easetype " + value + "; easeOutExpo is used.");
				}
			}
		}
		if(args.Contains("islocal"))
		{
			isLocal = (bool)args["islocal"];
		}
		if(args.Contains("ignoretimescale"))
		{
			ignoreTimeScale = (bool)args["ignoretimescale"];
		}
	}

	void Update()
	{
		if(finished)
		{
			return;
		}

		float step = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if(delay > 0f)
		{
			delay -= step;
			if(delay > 0f)
			{
				return;
			}
			step = -delay;
			delay = 0f;
		}

		if(!started)
		{
			Begin();
			step = 0f;
		}

		elapsed += step;
		float percentage = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		Apply(percentage);
		Send("onupdate");

		if(percentage >= 1f)
		{
			Finish(true);
		}
	}

	/// <summary>
	/// Start values are taken when the tween begins (after its delay), as iTween does.
	/// </summary>
	void Begin()
	{
		started = true;
		switch(kind)
		{
			case TweenKind.Move:
				from = CurrentPosition();
				to = ReadVector("position", from, false);
				break;
			case TweenKind.Scale:
				from = transform.localScale;
				to = ReadVector("scale", from, true);
				break;
			case TweenKind.Shake:
				from = CurrentPosition();
				to = ReadVector("amount", Vector3.zero, false);
				break;
		}
		Send("onstart");
	}

	Vector3 ReadVector(string key, Vector3 fallback, bool scale)
	{
		object value = args[key];
		if(value is Vector3)
		{
			return (Vector3)value;
		}
		Transform source = value as Transform;
		if(source == null && value is GameObject)
		{
			source = ((GameObject)value).transform;
		}
		if(source != null)
		{
			if(scale)
			{
				return source.localScale;
			}
			return isLocal ? source.localPosition : source.position;
		}
		return fallback;
	}

	Vector3 CurrentPosition()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void SetPosition(Vector3 position)
	{
		if(isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	void Apply(float percentage)
	{
		switch(kind)
		{
			case TweenKind.Move:
				SetPosition(from + (to - from) * Ease(easeType, percentage));
				break;
			case TweenKind.Scale:
				transform.localScale = from + (to - from) * Ease(easeType, percentage);
				break;
			case TweenKind.Shake:
				if(percentage >= 1f)
				{
					SetPosition(from);
				}
				else
				{
					// The shake shrinks linearly to nothing over the tween's time.
					float diminish = 1f - percentage;
					Vector3 offset = new Vector3(
						Random.Range(-to.x, to.x) * diminish,
						Random.Range(-to.y, to.y) * diminish,
						Random.Range(-to.z, to.z) * diminish);
					SetPosition(from + offset);
				}
				break;
		}
	}

	void Finish(bool complete)
	{
		if(finished)
		{
			return;
		}
		finished = true;
		running.Remove(this);
		if(complete)
		{
			Send("oncomplete");
		}
		Destroy(this);
	}

	/// <summary>
	/// Sends the method named under key ("oncomplete", ...) to key+"target" (default: the tweened
	/// object), with key+"params" as its argument when given.
	/// </summary>
	void Send(string key)
	{
		string method = args[key] as string;
		if(string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject target = args[key + "target"] as GameObject;
		if(target == null)
		{
			target = gameObject;
		}
		if(args.Contains(key + "params"))
		{
			target.SendMessage(method, args[key + "params"]);
		}
		else
		{
			target.SendMessage(method);
		}
	}

	/// <summary>
	/// The eased fraction of the way from start to end for a linear fraction t in [0, 1].
	/// </summary>
	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch(type)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeOutBack:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBounce:
				if(t < 1f / 2.75f)
				{
					return 7.5625f * t * t;
				}
				if(t < 2f / 2.75f)
				{
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if(t < 2.5f / 2.75f)
				{
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t >= 1f ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
		}
	}
}
