using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An imported animated model: named animations played by time, each with named events and a cycle
/// end, and tracks that feed the frame modules (FrameManager frames, FrameScaler scales) below it.
/// </summary>
public class ModelSheme : MonoBehaviour
{
	[Serializable]
	public class AnimEventInfo
	{
		public string name;
		public float time;
	}

	/// <summary>
	/// Feeds a FrameManager or FrameScaler the value of three curves at the animation's time.
	/// </summary>
	[Serializable]
	public class ModuleTrack
	{
		public Component module;
		public AnimationCurve x;
		public AnimationCurve y;
		public AnimationCurve z;
	}

	[Serializable]
	public class AnimClip
	{
		public string name;
		public float length = 1f;
		public bool loop;
		public AnimEventInfo[] events = new AnimEventInfo[0];
		public ModuleTrack[] tracks = new ModuleTrack[0];
	}

	[SerializeField]
	private AnimClip[] clips = new AnimClip[0];
	[SerializeField]
	private Transform[] namedObjects = new Transform[0];

	private readonly List<KeyValuePair<string, KeyValuePair<string, IAnimEventListener>>> events = new List<KeyValuePair<string, KeyValuePair<string, IAnimEventListener>>>();
	private readonly List<KeyValuePair<string, IAnimEventListener>> cycleEvents = new List<KeyValuePair<string, IAnimEventListener>>();

	private AnimClip current;
	private float time;
	private float speed = 1f;
	private bool playing;

	/// <summary>
	/// The frame managers take their mesh copies first, so a scaler on a merged sprite scales the
	/// copy that is shown.
	/// </summary>
	private void Awake()
	{
		foreach (FrameManager manager in GetComponentsInChildren<FrameManager>(true))
		{
			manager.Init(manager.CalculateData());
		}
		foreach (FrameScaler scaler in GetComponentsInChildren<FrameScaler>(true))
		{
			scaler.ModuleAwake();
		}
	}

	public void AddEvent(string eventName, string animName, IAnimEventListener listener)
	{
		events.Add(new KeyValuePair<string, KeyValuePair<string, IAnimEventListener>>(animName, new KeyValuePair<string, IAnimEventListener>(eventName, listener)));
	}

	public void AddCycleEvent(string animName, IAnimEventListener listener)
	{
		cycleEvents.Add(new KeyValuePair<string, IAnimEventListener>(animName, listener));
	}

	/// <summary>
	/// Hangs an object on one of the model's named objects.
	/// </summary>
	public void AddObjectToParent(Transform obj, int namedObjectIndex = 0)
	{
		obj.parent = namedObjects[namedObjectIndex];
	}

	public Transform[] GetNamedObjects()
	{
		return namedObjects;
	}

	private AnimClip Find(string animName)
	{
		foreach (AnimClip clip in clips)
		{
			if (clip.name == animName)
			{
				return clip;
			}
		}
		return null;
	}

	/// <summary>
	/// Starts the animation from its beginning, unless it is the one already playing.
	/// </summary>
	public void Play(string animName)
	{
		AnimClip clip = Find(animName);
		if (clip == null)
		{
			Debug.LogWarning(name + ": no animation " + animName);
			return;
		}
		if (clip == current && playing)
		{
			return;
		}
		current = clip;
		time = 0f;
		playing = true;
		Sample(-1f);
	}

	public void Play()
	{
		AnimClip clip = current ?? (clips.Length > 0 ? clips[0] : null);
		if (clip != null)
		{
			current = null;
			Play(clip.name);
		}
	}

	public void PlayIfAnimationExist(string animName)
	{
		if (Find(animName) != null)
		{
			Play(animName);
		}
	}

	public bool IsPlaying()
	{
		return playing;
	}

	public bool IsPlaying(string animName)
	{
		return playing && current.name == animName;
	}

	public void CurAnimStop()
	{
		playing = false;
	}

	public void SetCurAnimSpeed(float value)
	{
		speed = value;
	}

	public float GetCurAnimSpeed()
	{
		return speed;
	}

	public string GetCurAnimStateName()
	{
		return current != null ? current.name : null;
	}

	public float GetEventTime(string eventName, string animName)
	{
		AnimClip clip = Find(animName);
		if (clip != null)
		{
			foreach (AnimEventInfo e in clip.events)
			{
				if (e.name == eventName)
				{
					return e.time;
				}
			}
		}
		return -1f;
	}

	public void SetShader(Shader shader)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.sharedMaterials)
			{
				if (m != null)
				{
					m.shader = shader;
				}
			}
		}
	}

	/// <summary>
	/// Follows the time of an engine animation state instead of its own clock.
	/// </summary>
	public void SyncWithUnityAnimationState(AnimationState state)
	{
		Play(state.name);
		float prev = time;
		time = state.time;
		Sample(prev);
	}

	private void Update()
	{
		if (!playing || current == null)
		{
			return;
		}
		AnimClip clip = current;
		float prev = time;
		time += Time.deltaTime * speed;
		if (time < clip.length)
		{
			Sample(prev);
			return;
		}
		time = clip.length;
		Sample(prev);
		if (clip.loop)
		{
			time = 0f;
		}
		else
		{
			playing = false;
		}
		foreach (KeyValuePair<string, IAnimEventListener> e in cycleEvents.ToArray())
		{
			if (e.Key == clip.name)
			{
				e.Value.AnimCycleEvent(clip.name, this);
			}
		}
	}

	/// <summary>
	/// Feeds the modules the values at the current time and fires the events passed since prevTime.
	/// </summary>
	private void Sample(float prevTime)
	{
		AnimClip clip = current;
		foreach (ModuleTrack track in clip.tracks)
		{
			Vector3 value = new Vector3(Value(track.x), Value(track.y), Value(track.z));
			if (track.module is FrameManager)
			{
				((FrameManager)track.module).SetAnimValue(value);
				((FrameManager)track.module).ModuleUpdate();
			}
			else if (track.module is FrameScaler)
			{
				((FrameScaler)track.module).SetAnimValue(value);
				((FrameScaler)track.module).ModuleUpdate();
			}
		}
		foreach (AnimEventInfo info in clip.events)
		{
			if (info.time > prevTime && info.time <= time)
			{
				foreach (KeyValuePair<string, KeyValuePair<string, IAnimEventListener>> e in events.ToArray())
				{
					if (e.Key == clip.name && e.Value.Key == info.name)
					{
						e.Value.Value.AnimEvent(info.name, this);
					}
				}
			}
		}
	}

	private float Value(AnimationCurve curve)
	{
		return curve != null ? curve.Evaluate(time) : 0f;
	}
}
