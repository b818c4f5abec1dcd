// Stand-in for the iTween animation library: the calls the game's scripts make, each a component
// on the animated object that moves its transform over the frames, as iTween does.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	string kind;
	Vector3 from, to;
	float time = 1f, elapsed;
	LoopType loopType;
	bool forward = true;
	string oncomplete;
	GameObject oncompletetarget;

	//NOTE: keys are read without regard to case, as iTween does ("loopType", "looptype")
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 scale = (Vector3)args["scale"];
		iTween tween = start(target, "scale", target.transform.localScale, scale, args);
		if (args.ContainsKey("speed"))
			tween.time = distance(tween.from, scale) / Convert.ToSingle(args["speed"]);
	}

	public static void ScaleBy(GameObject target, Vector3 amount, float time)
	{
		Vector3 scale = target.transform.localScale;
		start(target, "scale", scale, new Vector3(scale.x * amount.x, scale.y * amount.y, scale.z * amount.z), Hash("time", time));
	}

	//NOTE: x, y and z are whole turns
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Vector3 angles = target.transform.rotation.eulerAngles;
		start(target, "rotate", angles, angles + new Vector3(number(args, "x"), number(args, "y"), number(args, "z")) * 360f, args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		start(target, "shake", target.transform.position, new Vector3(number(args, "x"), number(args, "y"), number(args, "z")), args);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		start(target, "move", target.transform.position, position, Hash("time", time));
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.components.OfType<iTween>())
			tween.enabled = false;
	}

	static iTween start(GameObject target, string kind, Vector3 from, Vector3 to, Hashtable args)
	{
		//NOTE: a new tween of a kind replaces the one running on that object
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.kind == kind))
			stop(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		if (args.ContainsKey("time"))
			tween.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("loopType"))
			tween.loopType = (LoopType)args["loopType"];
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = (args["oncompletetarget"] as GameObject) ?? target;
		return tween;
	}

	static float number(Hashtable args, string key) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f; }

	static float distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z)); }

	static void stop(iTween tween)
	{
		tween.enabled = false;
		Destroy(tween);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / time, 1f);
		apply(forward ? t : 1 - t, t);
		if (t < 1)
			return;
		if (loopType == LoopType.none)
		{
			stop(this);
			if (oncomplete != null)
				oncompletetarget.SendMessage(oncomplete);
			return;
		}
		elapsed = 0;
		if (loopType == LoopType.pingPong)
			forward = !forward;
	}

	void apply(float t, float done)
	{
		Vector3 value = from + (to - from) * t;
		switch (kind)
		{
		case "scale":
			transform.localScale = value;
			break;
		case "rotate":
			transform.rotation = Quaternion.Euler(value.x, value.y, value.z);
			break;
		case "move":
			transform.position = value;
			break;
		case "shake":
			//NOTE: a random offset within x and y that fades out, back at the start at the end
			float fade = 1 - done;
			transform.position = from + new Vector3(Random.Range(-to.x, to.x) * fade, Random.Range(-to.y, to.y) * fade, Random.Range(-to.z, to.z) * fade);
			break;
		}
	}
}

//NOTE: the MoveTo extension that barmanBehaviour calls on its object
public static class iTweenExtensions
{
	public static void MoveTo(this GameObject target, Vector3 position, float time) { iTween.MoveTo(target, position, time); }
}
