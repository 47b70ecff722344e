// Stand-in for iTween, the tween library (not the library): the object moves, turns or scales to the
// given x, y and z over "time", or at "speed", frame by frame and on a straight line whatever the
// ease type, then "onComplete" is sent to "onCompleteTarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring }

	enum Kind { Move, Rotate, Scale }

	Kind kind;
	Hashtable args;
	Vector3 from, to;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.from = tween.Get();
		tween.to = new Vector3(Number(args, "x", tween.from.x), Number(args, "y", tween.from.y), Number(args, "z", tween.from.z));
		// With neither "time" nor "speed", the duration is the distance at 1 unit per second,
		// unlike iTween, whose default time is 1 s.
		tween.duration = args.Contains("time") ? Number(args, "time", 0) : Vector3.Distance(tween.from, tween.to) / Number(args, "speed", 1);
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	bool IsLocal { get { return args.Contains("islocal") && (bool)args["islocal"]; } }

	Vector3 Get()
	{
		if (kind == Kind.Scale) return transform.localScale;
		if (kind == Kind.Rotate) return (IsLocal ? transform.localRotation : transform.rotation).eulerAngles;
		return IsLocal ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v)
	{
		if (kind == Kind.Scale) transform.localScale = v;
		else if (kind == Kind.Rotate && IsLocal) transform.localRotation = Quaternion.Euler(v.x, v.y, v.z);
		else if (kind == Kind.Rotate) transform.eulerAngles = v;
		else if (IsLocal) transform.localPosition = v;
		else transform.position = v;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp(elapsed / duration, 0, 1) : 1;
		Set(from + (to - from) * t);
		if (t < 1) return;
		Destroy(this);
		enabled = false;
		if (args.Contains("onComplete"))
			((GameObject)(args["onCompleteTarget"] ?? gameObject)).SendMessage((string)args["onComplete"]);
	}
}
