// Stand-in for the ex2D plugin: exSpriteAnimClip, exSpriteAnimState and exSpriteAnimation, sprite clips played by name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clip: its length in seconds, how it wraps, and the atlas elements it shows, one per 1/fps seconds.
/// </summary>
public class exSpriteAnimClip : Object
{
	public enum WrapMode { Once, Loop, PingPong, ClampForever }

	[System.Serializable]
	public class FrameInfo
	{
		public exAtlas atlas;
		public int index;
	}

	public WrapMode wrapMode = WrapMode.Once;
	public float length = 1f;
	public float fps = 60f;
	public List<FrameInfo> frameInfos = new List<FrameInfo>();
}

/// <summary>
/// A clip being played: its name, the clip (null for a name no clip has), its length and the time played.
/// </summary>
public class exSpriteAnimState
{
	public string name;
	public exSpriteAnimClip clip;
	public exSpriteAnimClip.WrapMode wrapMode;
	public float length;
	public float fps;
	public float time;

	public exSpriteAnimState(string name, exSpriteAnimClip clip)
	{
		this.name = name;
		this.clip = clip;
		wrapMode = clip != null ? clip.wrapMode : exSpriteAnimClip.WrapMode.Once;
		length = clip != null ? clip.length : 0f;
		fps = clip != null && clip.fps > 0f ? clip.fps : 60f;
	}

	/// <summary>The time inside the clip after wrapping: looped, ping-ponged or held at the end.</summary>
	public float WrappedTime()
	{
		if (length <= 0f) return 0f;
		switch (wrapMode)
		{
			case exSpriteAnimClip.WrapMode.Loop:
				return Mathf.Repeat(time, length);
			case exSpriteAnimClip.WrapMode.PingPong:
				return Mathf.PingPong(time, length);
			default:
				return Mathf.Clamp(time, 0f, length);
		}
	}

	/// <summary>The frame shown at the current time (1/fps seconds per frame), within the clip's frames.</summary>
	public int FrameIndex()
	{
		int frames = clip != null && clip.frameInfos != null && clip.frameInfos.Count > 0
			? clip.frameInfos.Count
			: Mathf.Max(1, Mathf.RoundToInt(length * fps));
		return Mathf.Clamp((int)(WrappedTime() * fps), 0, frames - 1);
	}
}

/// <summary>
/// Plays clips by name on the object's sprite: the current state's time advances each Update while
/// playing; a clip that does not loop stops at its end. A name with no clip among the animations
/// still plays, with length 0, and stops after one update.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
	public exSpriteAnimClip defaultAnimation;
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public bool playAutomatically = false;

	[System.NonSerialized] private Dictionary<string, exSpriteAnimState> nameToState = new Dictionary<string, exSpriteAnimState>();
	[System.NonSerialized] private exSpriteAnimState curAnimation;
	[System.NonSerialized] private bool playing;
	[System.NonSerialized] private bool paused;
	[System.NonSerialized] private int lastFrame = -1;

	void Awake()
	{
		if (playAutomatically && defaultAnimation != null) Play(defaultAnimation.name);
	}

	void Update()
	{
		if (!playing || paused || curAnimation == null) return;
		curAnimation.time += Time.deltaTime;
		ShowFrame();
		if (curAnimation.wrapMode == exSpriteAnimClip.WrapMode.Once && curAnimation.time >= curAnimation.length) Stop();
	}

	public void Play(string name)
	{
		Play(name, 0f);
	}

	/// <summary>Plays the named clip from the given time in seconds.</summary>
	public void Play(string name, float time)
	{
		curAnimation = GetState(name);
		curAnimation.time = time;
		playing = true;
		paused = false;
		lastFrame = -1;
		ShowFrame();
	}

	/// <summary>Plays the named clip from the given frame (1/fps seconds each).</summary>
	public void Play(string name, int frame)
	{
		exSpriteAnimState state = GetState(name);
		Play(name, frame / state.fps);
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null) Play(defaultAnimation.name);
	}

	public void Stop()
	{
		if (curAnimation != null) curAnimation.time = 0f;
		curAnimation = null;
		playing = false;
		paused = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	/// <summary>Whether the named clip (any clip for null or "") is playing; a paused clip still is.</summary>
	public bool IsPlaying(string name)
	{
		return playing && curAnimation != null && (string.IsNullOrEmpty(name) || curAnimation.name == name);
	}

	/// <summary>Whether the named clip (any clip for null or "") is paused.</summary>
	public bool IsPaused(string name)
	{
		return paused && curAnimation != null && (string.IsNullOrEmpty(name) || curAnimation.name == name);
	}

	/// <summary>The state being played, null when stopped.</summary>
	public exSpriteAnimState GetCurrentAnimation()
	{
		return curAnimation;
	}

	/// <summary>The current frame of the state being played, -1 when stopped.</summary>
	public int GetCurFrameIndex()
	{
		return curAnimation != null ? curAnimation.FrameIndex() : -1;
	}

	exSpriteAnimState GetState(string name)
	{
		exSpriteAnimState state;
		if (nameToState.TryGetValue(name ?? "", out state)) return state;
		exSpriteAnimClip clip = null;
		foreach (exSpriteAnimClip c in animations)
			if (c != null && c.name == name) { clip = c; break; }
		if (clip == null && defaultAnimation != null && defaultAnimation.name == name) clip = defaultAnimation;
		state = new exSpriteAnimState(name, clip);
		nameToState[name ?? ""] = state;
		return state;
	}

	/// <summary>Puts the current frame's atlas element on the object's sprite when the frame changes.</summary>
	void ShowFrame()
	{
		exSpriteAnimClip clip = curAnimation.clip;
		if (clip == null || clip.frameInfos == null || clip.frameInfos.Count == 0) return;
		int frame = curAnimation.FrameIndex();
		if (frame == lastFrame) return;
		lastFrame = frame;
		exSpriteAnimClip.FrameInfo info = clip.frameInfos[frame];
		exSprite sprite = GetComponent<exSprite>();
		if (sprite != null && info != null && info.atlas != null) sprite.SetSprite(info.atlas, info.index);
	}
}
