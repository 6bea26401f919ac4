using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the hero's head components (runner, sheep rider, bull rider). The head is two animated
/// models, eyes and face. While its emotion conditions are on, the head picks the hero's emotion
/// from the run speed (the faster, the more afraid), tells PlayerEmotionManager and shows that
/// emotion's eyes and face; a locked emotion (Hermes caught) is shown over everything, and when the
/// lock ends PlayPrevEmotionState puts back what the head showed before.
/// </summary>
public class Cmp_PlayerHeadModel : ComponentBase
{
	/// <summary>
	/// Velocity coefficients (0..1, see PlayerVelocityInfo) from which each next fear starts: below
	/// the first the hero is HAPPY, then SUSPICIOUS, SCARY and HYSTERIC.
	/// </summary>
	private static readonly float[] FEAR_BY_VELOCITY = new float[] { 0.25f, 0.5f, 0.75f };

	/// <summary>
	/// The eyes and the face of a head and the state of its emotion conditions.
	/// </summary>
	protected class HeadModel
	{
		private ModelSheme eyes;
		private ModelSheme face;
		private bool conditionEnabled = true;
		private bool emotionShown;
		private PlayerEmotions shownEmotion;

		public HeadModel(ModelSheme eyes, ModelSheme face)
		{
			this.eyes = eyes;
			this.face = face;
		}

		public bool IsConditionEnabled
		{
			get { return conditionEnabled; }
		}

		/// <summary>
		/// Turning the conditions on makes the head show the current emotion again.
		/// </summary>
		public void EmotionConditionEnable(bool enable)
		{
			if (enable && !conditionEnabled)
			{
				emotionShown = false;
			}
			conditionEnabled = enable;
		}

		/// <summary>
		/// Back to a fresh head: conditions on, no emotion shown yet.
		/// </summary>
		public void ResetCondition()
		{
			conditionEnabled = true;
			emotionShown = false;
		}

		public bool IsShowing(PlayerEmotions emotion)
		{
			return emotionShown && shownEmotion == emotion;
		}

		public void SetShown(PlayerEmotions emotion)
		{
			emotionShown = true;
			shownEmotion = emotion;
		}

		public void PlayEyes(string animName)
		{
			if (eyes != null)
			{
				eyes.PlayIfAnimationExist(animName);
			}
		}

		public void PlayFace(string animName)
		{
			if (face != null)
			{
				face.PlayIfAnimationExist(animName);
			}
		}
	}

	/// <summary>
	/// Heads initialized and not deactivated, for ReverseHead.
	/// </summary>
	private static List<Cmp_PlayerHeadModel> liveHeads = new List<Cmp_PlayerHeadModel>();

	[SerializeField]
	private ModelSheme m_eyes;
	[SerializeField]
	private ModelSheme m_face;

	private HeadModel m_head;
	private List<IPlayerHeadListener> m_listeners = new List<IPlayerHeadListener>();
	private bool wasLocked;
	private bool reversing;

	/// <summary>
	/// Made on first use, since the derived heads use it before base initialization.
	/// </summary>
	protected HeadModel mHead
	{
		get
		{
			if (m_head == null)
			{
				m_head = new HeadModel(m_eyes, m_face);
			}
			return m_head;
		}
	}

	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
		if (!liveHeads.Contains(this))
		{
			liveHeads.Add(this);
		}
		reversing = false;

		// A head that appears while an emotion is locked shows that emotion at once.
		wasLocked = PlayerEmotionManager.IsEmotionLocked;
		if (wasLocked)
		{
			AnimateEmotion(PlayerEmotionManager.GetCurrentEmotion());
		}
	}

	public override void Deactivate()
	{
		base.Deactivate();
		liveHeads.Remove(this);
	}

	/// <summary>
	/// Subscribes a listener to the emotions this head shows.
	/// </summary>
	public void AddListener(IPlayerHeadListener listener)
	{
		if (!m_listeners.Contains(listener))
		{
			m_listeners.Add(listener);
		}
	}

	/// <summary>
	/// Turns every live head around for time seconds, after delay seconds.
	/// </summary>
	public static void ReverseHead(float time, float delay)
	{
		foreach (Cmp_PlayerHeadModel head in liveHeads.ToArray())
		{
			if (head != null && head.gameObject.active && !head.reversing)
			{
				head.StartCoroutine(head.Reverse(time, delay));
			}
		}
	}

	private IEnumerator Reverse(float time, float delay)
	{
		reversing = true;
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		Transform self = transform;
		Vector3 scale = self.localScale;
		self.localScale = new Vector3(-scale.x, scale.y, scale.z);
		yield return new WaitForSeconds(time);
		self.localScale = scale;
		reversing = false;
	}

	/// <summary>
	/// Turns the emotion conditions of the head on or off.
	/// </summary>
	protected void EmotionConditionsEnable(bool enable)
	{
		mHead.EmotionConditionEnable(enable);
	}

	/// <summary>
	/// Plays the emotion's eyes and face and tells the listeners.
	/// </summary>
	protected void AnimateEmotion(PlayerEmotions emotion)
	{
		string animName = GetAnimName(emotion);
		mHead.PlayEyes(animName);
		mHead.PlayFace(animName);
		mHead.SetShown(emotion);

		foreach (IPlayerHeadListener listener in m_listeners)
		{
			listener.EmotionEvent(emotion, this);
		}
	}

	/// <summary>
	/// Called when a locked emotion ends: the conditions come back on. The heads then replay the
	/// state they were in.
	/// </summary>
	protected virtual void PlayPrevEmotionState()
	{
		EmotionConditionsEnable(true);
	}

	void Update()
	{
		bool locked = PlayerEmotionManager.IsEmotionLocked;
		if (locked != wasLocked)
		{
			wasLocked = locked;
			if (locked)
			{
				AnimateEmotion(PlayerEmotionManager.GetCurrentEmotion());
			}
			else
			{
				PlayPrevEmotionState();
			}
			return;
		}

		if (locked || !mHead.IsConditionEnabled)
		{
			return;
		}

		PlayerEmotionManager.ChangeEmotion(GetEmotionBySpeed());
		PlayerEmotions current = PlayerEmotionManager.GetCurrentEmotion();
		if (!mHead.IsShowing(current))
		{
			AnimateEmotion(current);
		}
	}

	private static PlayerEmotions GetEmotionBySpeed()
	{
		float coef = PlayerVelocityInfo.Instance.VelocityCoef;
		PlayerEmotions emotion = PlayerEmotions.HAPPY;
		for (int i = 0; i < FEAR_BY_VELOCITY.Length; i++)
		{
			if (coef >= FEAR_BY_VELOCITY[i])
			{
				emotion = PlayerEmotions.SUSPICIOUS + i;
			}
		}
		return emotion;
	}

	/// <summary>
	/// Eyes and face animations are named after the emotion.
	/// </summary>
	private static string GetAnimName(PlayerEmotions emotion)
	{
		switch (emotion)
		{
			case PlayerEmotions.NORMAL: return "normal";
			case PlayerEmotions.HAPPY: return "happy";
			case PlayerEmotions.SUSPICIOUS: return "suspicious";
			case PlayerEmotions.SCARY: return "scary";
			case PlayerEmotions.HYSTERIC: return "hysteric";
			case PlayerEmotions.ANGRY: return "angry";
			default: return "onBull";
		}
	}
}
