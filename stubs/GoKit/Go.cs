// Stand-in for GoKit's tweens: Go.to tweens a target's properties from their values at the start
// to the given ones, by the ease, advancing each frame by Time.deltaTime, then calls onComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Go : MonoBehaviour {
	static Go _instance;
	readonly List<GoTween> tweens = new List<GoTween>();

	public static GoTween to (object target, float duration, GoTweenConfig config) {
		if (_instance == null) {
			GameObject go = new GameObject("Go");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<Go>();
		}
		var tween = new GoTween(target, duration, config);
		_instance.tweens.Add(tween);
		return tween;
	}

	void Update () {
		foreach (GoTween tween in tweens.ToArray()) {
			if (tween.destroyed || (tween.target is UnityEngine.Object o && o == null) || tween.Advance(Time.deltaTime))
				tweens.Remove(tween);
		}
	}
}

/// <summary>
/// Only three ease types exist here; GoKit itself offers many more, such as Linear and the Quad and
/// Cubic families.
/// </summary>
public enum GoEaseType { SineIn, SineOut, SineInOut }

public class GoTweenConfig {
	internal readonly List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
	internal GoEaseType easeType;
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig position (Vector3 end) {
		return vectorProp(t => t.position, (t, v) => t.position = v, end);
	}

	public GoTweenConfig localPosition (Vector3 end) {
		return vectorProp(t => t.localPosition, (t, v) => t.localPosition = v, end);
	}

	// Euler angles in degrees.
	public GoTweenConfig localRotation (Vector3 end) {
		return vectorProp(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, end);
	}

	GoTweenConfig vectorProp (Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 end) {
		properties.Add(target => {
			Transform t = (Transform)target;
			Vector3 start = get(t);
			return f => set(t, start + (end - start) * f);
		});
		return this;
	}

	// A float property of the target, found by name.
	public GoTweenConfig floatProp (string propertyName, float end) {
		properties.Add(target => {
			PropertyInfo p = target.GetType().GetProperty(propertyName);
			float start = (float)p.GetValue(target);
			return f => p.SetValue(target, start + (end - start) * f);
		});
		return this;
	}

	public GoTweenConfig setEaseType (GoEaseType easeType) {
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onComplete (Action<AbstractGoTween> onComplete) {
		onCompleteHandler = onComplete;
		return this;
	}
}

public abstract class AbstractGoTween { }

public class GoTween : AbstractGoTween {
	internal readonly object target;
	internal bool destroyed;
	readonly float duration;
	readonly GoTweenConfig config;
	readonly List<Action<float>> setters;
	float elapsed;

	internal GoTween (object target, float duration, GoTweenConfig config) {
		this.target = target;
		this.duration = duration;
		this.config = config;
		setters = config.properties.Select(p => p(target)).ToList();
	}

	public void destroy () {
		destroyed = true;
	}

	// Returns true when the tween has ended.
	internal bool Advance (float deltaTime) {
		elapsed += deltaTime;
		float t = Mathf.Min(1, elapsed / duration);
		float eased;
		if (config.easeType == GoEaseType.SineIn)
			eased = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
		else if (config.easeType == GoEaseType.SineOut)
			eased = Mathf.Sin(t * Mathf.PI * 0.5f);
		else
			eased = 0.5f * (1 - Mathf.Cos(t * Mathf.PI));
		foreach (Action<float> set in setters)
			set(eased);
		if (t < 1)
			return false;
		if (config.onCompleteHandler != null)
			config.onCompleteHandler(this);
		return true;
	}
}
