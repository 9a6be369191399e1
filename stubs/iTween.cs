// Stand-in for iTween, a Unity tweening library that can't be had here: MoveTo alone, with the keys
// that k_ai passes (position, time, easetype, oncompletetarget, oncomplete).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;
	bool ease_in_out;
	GameObject oncompletetarget;
	string oncomplete;

	/// <summary>Moves the object to position over time seconds, easeInOutQuad or else linear, then
	/// sends oncomplete to oncompletetarget.</summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = System.Convert.ToSingle(args["time"]);
		tween.ease_in_out = (string)args["easetype"] == "easeInOutQuad";
		tween.oncompletetarget = (GameObject)args["oncompletetarget"];
		tween.oncomplete = (string)args["oncomplete"];
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = System.Math.Min(elapsed / time, 1);
		if (ease_in_out) t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		transform.position = Vector3.Lerp(from, to, t);
		if (elapsed < time) return;
		oncompletetarget.SendMessage(oncomplete);
		Destroy(this);
	}
}
