// Stand-in for iTween (the tween plug-in): one component per tween on its object, stepped in Update by the scaled frame time; only linear easing.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	enum Kind { MoveTo, MoveBy, Scale, Value, Shake, Punch }
	Kind kind;
	Hashtable args;
	float delay, time, elapsed;
	bool started, done;
	Vector3 from, to, offset;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	// "from" to "to"; each step sends the value to the "onupdate" method of the target.
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	// Moves the object by a fresh random offset within amount each frame, on top of its own motion, and takes it off at the end.
	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		Launch(target, Kind.Shake, Hash("amount", amount, "time", time));
	}

	// Scales out by amount and back once over time; while one punch runs on an object, more are ignored.
	public static void PunchScale(GameObject target, Vector3 amount, float time) {
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.kind == Kind.Punch && !t.done)
				return;
		Launch(target, Kind.Punch, Hash("amount", amount, "time", time));
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.delay = t.Get("delay", 0);
		t.time = t.Get("time", 1);
		if (t.delay <= 0)
			t.Step(0);
	}

	float Get(string key, float def) {
		return args.Contains(key) ? Convert.ToSingle(args[key]) : def;
	}

	Vector3 Target(Vector3 v) {
		return new Vector3(Get("x", v.x), Get("y", v.y), Get("z", v.z));
	}

	void Begin() {
		started = true;
		if (kind == Kind.MoveTo) {
			from = transform.position;
			to = Target(from);
		} else if (kind == Kind.MoveBy) {
			from = transform.localPosition;
			to = from + Target(Vector3.zero);
		} else if (kind == Kind.Scale) {
			from = transform.localScale;
			to = Target(from);
		} else if (kind == Kind.Value) {
			from = new Vector3(Get("from", 0), 0, 0);
			to = new Vector3(Get("to", 0), 0, 0);
		} else {
			from = transform.localScale;
			to = (Vector3)args["amount"];
		}
	}

	void Update() {
		if (done)
			return;
		if (!started) {
			delay -= Time.deltaTime;
			if (delay > 0)
				return;
		}
		Step(Time.deltaTime);
	}

	void Step(float dt) {
		if (!started)
			Begin();
		elapsed += dt;
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		if (kind == Kind.MoveTo)
			transform.position = Vector3.Lerp(from, to, p);
		else if (kind == Kind.MoveBy)
			transform.localPosition = Vector3.Lerp(from, to, p);
		else if (kind == Kind.Scale)
			transform.localScale = Vector3.Lerp(from, to, p);
		else if (kind == Kind.Value)
			gameObject.SendMessage((string)args["onupdate"], Mathf.Lerp(from.x, to.x, p), SendMessageOptions.DontRequireReceiver);
		else if (kind == Kind.Shake) {
			transform.position -= offset;
			offset = p < 1 ? new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) : Vector3.zero;
			transform.position += offset;
		} else
			transform.localScale = p < 1 ? from + to * Mathf.Sin(p * Mathf.PI) : from;
		if (p >= 1) {
			done = true;
			Destroy(this);
		}
	}
}
