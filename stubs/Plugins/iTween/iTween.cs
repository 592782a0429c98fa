// Stand-in for the iTween asset: MoveTo and ShakePosition add an iTween component to the target that moves its world position over the time in the frame loop, then removes itself.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	string kind;
	Vector3[] points;		// move: start, then each point to pass through
	Vector3 shakeAmount, shakeOrigin;
	float time, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	bool started;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Hashtable a = Lower(args);
		iTween t = Launch(target, "move", a);
		List<Vector3> pts = new List<Vector3>();
		if (a["path"] is Vector3[] path)
		{
			pts.AddRange(path);
			// movetopath (the default) first travels from where the object is to the path's start.
			if (!(a["movetopath"] is bool b) || b) pts.Insert(0, target.transform.position);
		}
		else
		{
			pts.Add(target.transform.position);
			pts.Add(a["position"] is Vector3 p ? p : target.transform.position);
		}
		t.points = pts.ToArray();
		if (a.ContainsKey("speed")) t.time = PathLength(t.points) / System.Convert.ToSingle(a["speed"]);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween t = Launch(target, "shake", Hash("time", time));
		t.shakeAmount = amount;
	}

	static Hashtable Lower(Hashtable args)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}

	// A new tween of a kind replaces one of the same kind already running on the object.
	static iTween Launch(GameObject target, string kind, Hashtable a)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind) { old.Stop(); Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.time = a.ContainsKey("time") ? System.Convert.ToSingle(a["time"]) : 1f;
		if (a["easetype"] is EaseType e) t.ease = e;
		return t;
	}

	static float PathLength(Vector3[] pts)
	{
		float len = 0f;
		for (int i = 1; i < pts.Length; i++) len += Vector3.Distance(pts[i - 1], pts[i]);
		return len;
	}

	void Update()
	{
		if (kind == null) return;
		if (!started) { started = true; shakeOrigin = transform.position; }
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		if (kind == "move") transform.position = PointAt(ease == EaseType.linear ? t : (t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t)));
		else
		{
			float left = 1f - t;
			transform.position = shakeOrigin + new Vector3(Random.Range(-1f, 1f) * shakeAmount.x, Random.Range(-1f, 1f) * shakeAmount.y, Random.Range(-1f, 1f) * shakeAmount.z) * left;
		}
		if (t >= 1f)
		{
			if (kind == "move") transform.position = points[points.Length - 1];
			Stop();
			Destroy(this);
		}
	}

	// Ends the tween where it is; a shake puts the object back where it started.
	void Stop()
	{
		if (kind == "shake" && started) transform.position = shakeOrigin;
		kind = null;
		enabled = false;
	}

	// Position at a fraction of the path's length.
	Vector3 PointAt(float f)
	{
		float want = PathLength(points) * f;
		for (int i = 1; i < points.Length; i++)
		{
			float seg = Vector3.Distance(points[i - 1], points[i]);
			if (want <= seg && seg > 0f) return Vector3.Lerp(points[i - 1], points[i], want / seg);
			want -= seg;
		}
		return points[points.Length - 1];
	}
}
