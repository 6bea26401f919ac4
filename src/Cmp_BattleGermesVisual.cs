using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The look of the Hermes tap battle: the hero striking and being hit, Hermes staggering the more
/// he is hurt, coins bursting out of him, the arrows sticking in the hero, and the closing blows.
/// The closing sequence tells its listeners "sequenceHit" (won) or "sequenceKick" (lost) for every
/// blow and "finalHit" after the last one.
/// </summary>
public class Cmp_BattleGermesVisual : ComponentBase, IAnimEventListener, IBattleGermesListener
{
	private const string ANIM_IDLE = "idle";
	private const string ANIM_HIT = "hit";
	private const string ANIM_DAMAGE = "dmg";
	private const string ANIM_WIN_HIT = "sequenceHit";
	private const string ANIM_LOSE_KICK = "sequenceKick";

	private const string EVENT_SEQUENCE_HIT = "sequenceHit";
	private const string EVENT_SEQUENCE_KICK = "sequenceKick";
	private const string EVENT_FINAL_HIT = "finalHit";

	private const string SOUNDS_COIN_TAKE = "Objects/Coin/Take";

	[SerializeField]
	private ModelSheme battleModel;

	/// <summary>
	/// Hermes' body, which staggers.
	/// </summary>
	[SerializeField]
	private Transform germesBody;

	/// <summary>
	/// The spot on the hero the devil sheep aim at and the arrows stick in.
	/// </summary>
	[SerializeField]
	private Transform targetPoint;

	[SerializeField]
	private ParticleSystem coinsEffect;

	/// <summary>
	/// Height of Hermes' stagger at full hurt, and its pace in radians per second.
	/// </summary>
	[SerializeField]
	private float swayAmplitude = 0.3f;
	[SerializeField]
	private float swaySpeed = 6f;

	/// <summary>
	/// Seconds between two closing blows.
	/// </summary>
	[SerializeField]
	private float sequenceStepTime = 0.4f;

	private List<IAnimEventListener> listeners = new List<IAnimEventListener>();
	private List<GameObject> arrows = new List<GameObject>();

	private float sinFactor;
	private float swayPhase;
	private Vector3 germesBodyPosition;

	private bool sequencePlaying;
	private int sequenceLeft;
	private string sequenceAnim;
	private string sequenceEvent;
	private float sequenceTime;

	private static int soundCoinTake = -2;

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			if (germesBody != null)
			{
				germesBodyPosition = germesBody.localPosition;
			}
			if (battleModel != null)
			{
				battleModel.AddCycleEvent(ANIM_HIT, this);
				battleModel.AddCycleEvent(ANIM_DAMAGE, this);
			}
			if (soundCoinTake == -2)
			{
				soundCoinTake = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_COIN_TAKE);
			}
		}

		// The battle's listener list may be made after this part's first init, so this is done on
		// every init; AddListener ignores a repeat.
		Cmp_BattleGermesGame battle = playObject.GetComponent<Cmp_BattleGermesGame>();
		if (battle != null)
		{
			battle.AddListener(this);
		}

		ClearArrows();
		sinFactor = 0f;
		swayPhase = 0f;
		sequencePlaying = false;
		if (germesBody != null)
		{
			germesBody.localPosition = germesBodyPosition;
		}
		PlayAnim(ANIM_IDLE);
	}

	public override void Deactivate()
	{
		ClearArrows();
		sequencePlaying = false;
	}

	/// <summary>
	/// Hears what the battle visual plays; the battle adds itself here.
	/// </summary>
	public void AddListener(IAnimEventListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public Transform GetTargetPoint()
	{
		return targetPoint != null ? targetPoint : transform;
	}

	/// <summary>
	/// How hurt Hermes is, 0 to 1; he staggers that much.
	/// </summary>
	public void ChangeSinFactor(float t)
	{
		sinFactor = Mathf.Clamp01(t);
	}

	public void BurstCoints(int count)
	{
		Vector3 pos = germesBody != null ? germesBody.position : transform.position;
		ParticleEffectManager.EmitParticle(coinsEffect, count, pos);

		ObjectsSourcesStorage sources = ObjectsSourcesStorage.Instance;
		if (sources != null)
		{
			SoundsPlayer.Instance.PlayFolder(sources.AudioSourceCoin, soundCoinTake, QueueType.NotEnqueueForce);
		}
	}

	/// <summary>
	/// Sticks the arrow in the hero, pointing away from where it was shot (fromPos). The arrows stay
	/// until the battle ends.
	/// </summary>
	public void SetArrow(GameObject arrow, Vector3 fromPos)
	{
		if (arrow == null)
		{
			return;
		}

		Transform target = GetTargetPoint();
		Transform arrowTransform = arrow.transform;
		Vector3 pos = target.position;
		// Slightly in front of the hero so the arrow draws over him.
		pos.z -= 0.1f;
		Vector3 dir = pos - fromPos;
		arrowTransform.position = pos;
		arrowTransform.rotation = Quaternion2DHelper.RotationWithDegrees(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		arrowTransform.parent = target;
		arrows.Add(arrow);
	}

	/// <summary>
	/// The hero won: count closing blows, each with "sequenceHit", then "finalHit".
	/// </summary>
	public void SetWinHitSequance(int count)
	{
		StartSequence(count, ANIM_WIN_HIT, EVENT_SEQUENCE_HIT);
	}

	/// <summary>
	/// Hermes won: count closing kicks, each with "sequenceKick", then "finalHit".
	/// </summary>
	public void SetLoseHitSequance(int count)
	{
		StartSequence(count, ANIM_LOSE_KICK, EVENT_SEQUENCE_KICK);
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		if (sequencePlaying)
		{
			return;
		}

		switch (battleEvent)
		{
			case Cmp_BattleGermesGame.BattleEvent.Attak:
				PlayAnim(ANIM_HIT);
				break;
			case Cmp_BattleGermesGame.BattleEvent.DamageStart:
				PlayAnim(ANIM_DAMAGE);
				break;
		}
	}

	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
	}

	/// <summary>
	/// A strike or a hit over, the pair goes back to idle.
	/// </summary>
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		if (!sequencePlaying)
		{
			PlayAnim(ANIM_IDLE);
		}
	}

	/// <summary>
	/// The first blow comes one step after the start, so the battle has finished its own turn.
	/// </summary>
	private void StartSequence(int count, string anim, string eventName)
	{
		sequencePlaying = true;
		sequenceLeft = count;
		sequenceAnim = anim;
		sequenceEvent = eventName;
		sequenceTime = 0f;
	}

	private void Update()
	{
		if (germesBody != null)
		{
			swayPhase += swaySpeed * Time.deltaTime;
			germesBody.localPosition = germesBodyPosition + new Vector3(0f, Mathf.Sin(swayPhase) * swayAmplitude * sinFactor, 0f);
		}

		if (!sequencePlaying)
		{
			return;
		}

		sequenceTime += Time.deltaTime;
		if (sequenceTime < sequenceStepTime)
		{
			return;
		}
		sequenceTime = 0f;

		if (sequenceLeft > 0)
		{
			sequenceLeft--;
			// Restarted for every blow.
			if (battleModel != null)
			{
				battleModel.CurAnimStop();
			}
			PlayAnim(sequenceAnim);
			SendEvent(sequenceEvent);
		}
		else
		{
			sequencePlaying = false;
			SendEvent(EVENT_FINAL_HIT);
		}
	}

	private void SendEvent(string eventName)
	{
		foreach (IAnimEventListener listener in listeners.ToArray())
		{
			listener.AnimEvent(eventName, battleModel);
		}
	}

	private void PlayAnim(string animName)
	{
		if (battleModel != null)
		{
			battleModel.PlayIfAnimationExist(animName);
		}
	}

	private void ClearArrows()
	{
		foreach (GameObject arrow in arrows)
		{
			if (arrow != null)
			{
				Destroy(arrow);
			}
		}
		arrows.Clear();
	}
}
