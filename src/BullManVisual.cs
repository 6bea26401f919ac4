/*
 * Drives the bull man's model animations from its IBullMan events. It plays idle on each
 * activation, fall plus the dead layer on Die, and hit on MakeAngry. A landground event raised
 * during the fall animation spawns a dust splash near the body.
 */
using UnityEngine;

public class BullManVisual : Cmp_VisualBase, IAnimEventListener, IBullMan 
{
	const string EVENT_LANDGROUND = "landground";
	
	const string ANIM_FALL_BACK = "fall";
	const string ANIM_HIT_BACK = "hit";
	const string ANIM_IDLE_BACK = "idle";
	
	const string MODEL_BULLMAN = "mdlBullMan";

	ModelSheme m_mdlBullMan;
	BullMan m_bullMan;
	Transform self;

	public override void Initialize( bool firstInit )
	{
		base.Initialize( firstInit );
		if ( firstInit )
		{
			self = transform;

			m_mdlBullMan = self.FindChild( MODEL_BULLMAN ).GetComponent<ModelSheme>();
			m_mdlBullMan.AddEvent(EVENT_LANDGROUND, ANIM_FALL_BACK, this );

			m_bullMan = playObject as BullMan ;
		}
		// This repeats on every Initialize, unlike the model event above, because
		// BullMan.Initialize clears its listener list.
		m_bullMan.AddListener(this);

		// устанавливаем начальную анимацию
		m_mdlBullMan.Play( ANIM_IDLE_BACK );
	}

	public void Die()
	{
		m_mdlBullMan.Play( ANIM_FALL_BACK );
		SetDeadLayer();
	}
	
	public void MakeAngry()
	{
		m_mdlBullMan.Play( ANIM_HIT_BACK );
	}
	
	public void AnimEvent(string eventName, ModelSheme mdScheme )
	{
		if ( eventName == EVENT_LANDGROUND )
		{
			Vector3 pos = self.position;
			pos.x++;
			pos.y -= 1.5f;
			// The splash is placed one unit right of and 1.5 units below the body's pivot.
			EffectManager.Instance.SpawDustSplash(pos, 0.02f);
		}
	}
	
	public void AnimCycleEvent(string animName, ModelSheme mdScheme ) {}
}
