using UnityEngine;

/// <summary>
/// The burst a devil sheep leaves when it is killed (pool key "_minigame/DevilSheepBoom"): it plays
/// its animation once and goes back to the pool, at the latest after lifeTime seconds.
/// </summary>
public class DevilSheepBoom : PlayObject, IAnimEventListener
{
	private const string ANIM_BOOM_NAME = "boom";

	[SerializeField]
	private ModelSheme boomAnim;

	[SerializeField]
	private float lifeTime = 1f;

	private float time;

	public override string GetKeyName()
	{
		return "_minigame/DevilSheepBoom";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit && boomAnim != null)
		{
			boomAnim.AddCycleEvent(ANIM_BOOM_NAME, this);
		}

		time = 0f;
	}

	/// <summary>
	/// Starts the burst; a second call while it plays changes nothing.
	/// </summary>
	public override void Play()
	{
		if (boomAnim != null)
		{
			boomAnim.Play(ANIM_BOOM_NAME);
		}
	}

	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
	}

	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		Hide();
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (time >= lifeTime)
		{
			Hide();
		}
	}

	private void Hide()
	{
		if (!gameObject.active)
		{
			return;
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}
}
