// Stand-in for iTween: a component put on the target object that shakes its position or drives a value over game time,
// sending "onupdate" with the value each frame and "oncomplete" at the end, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool shake;
	bool started;
	float elapsed;
	Vector3 origin;

	public static Hashtable Hash(params object[] _args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < _args.Length; i += 2) table[_args[i]] = _args[i + 1];
		return table;
	}

	static void Launch(GameObject _target, Hashtable _args, bool _shake)
	{
		iTween tween = _target.AddComponent<iTween>();
		tween.args = _args;
		tween.shake = _shake;
	}

	public static void ShakePosition(GameObject _target, Vector3 _amount, float _time) { Launch(_target, Hash("amount", _amount, "time", _time), true); }
	public static void ShakePosition(GameObject _target, Hashtable _args) { Launch(_target, _args, true); }
	public static void ValueTo(GameObject _target, Hashtable _args) { Launch(_target, _args, false); }

	public static void Stop(GameObject _target)
	{
		for (iTween tween; (tween = _target.GetComponent<iTween>()) != null; ) DestroyImmediate(tween);
	}

	float Arg(string _key) { return args.Contains(_key) ? System.Convert.ToSingle(args[_key]) : 0f; }

	void Update()
	{
		elapsed += Time.deltaTime;
		float time = elapsed - Arg("delay");
		if (time < 0f) return;
		float p = Arg("time") > 0f ? Mathf.Clamp01(time / Arg("time")) : 1f;
		if (shake)
		{
			if (!started) origin = transform.localPosition;
			Vector3 amount = (Vector3)args["amount"] * (1f - p);
			transform.localPosition = origin + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
		}
		else if (args.Contains("onupdate")) SendMessage((string)args["onupdate"], Arg("from") + (Arg("to") - Arg("from")) * p);
		started = true;
		if (p < 1f) return;
		if (args.Contains("oncomplete")) SendMessage((string)args["oncomplete"]);
		Destroy(this);
	}
}
