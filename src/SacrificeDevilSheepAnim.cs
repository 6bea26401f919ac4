/*
 * Runs a devil sheep that flies in toward a target point, plays a hit that places an arrow near
 * it, and then flies up and out. Initialize sets the path and state, Play starts the looping idle,
 * and KickPersey starts the hit. Animation callbacks then chain hit, aimIdle and the exit, while
 * Update moves the object according to the state. KickSheep instead removes it at once and spawns
 * a boom effect in its place.
 */
using UnityEngine;

public class SacrificeDevilSheepAnim : PlayObject, IAnimEventListener 
{
	private const string ANIM_IDLE_NAME = "idle";
	private const string ANIM_AIM_NAME = "aim";
	private const string ANIM_AIM_IDLE_NAME = "aimIdle";
	private const string ANIM_HIT_NAME = "hit";	
	
	private const string ANIM_EVENT_SHEEP_HIT = "attack";	
	
	public float speed = 8.0f;
	
	private Vector3 targetPos;
	private Vector3 startPos;
	public Vector3 finishPos;
	
	private enum State
	{
		ToPersey,
		Ready,
		FromPersey
	}
	
	/// <summary>
	/// Chooses the motion in Update. Initialize sets ToPersey, and the end of the aimIdle cycle
	/// sets FromPersey.
	/// </summary>
	private State state;
	
	private Transform selfTransform;
	public Transform arrowTransform;
	
	[SerializeField]
	private ModelSheme devilSheepAnim;
	
	/// <summary>
	/// Set by Awake, so it refers to the most recently awakened instance.
	/// </summary>
	private static SacrificeDevilSheepAnim instance;
	
	private const string PERSY_DAMAGE_SOUNDS = "Hermes/PerseyGetDamage";
	private const string SHEEP_SHOW_SOUND = "Hermes/SheepShow";
	private const string SHEEP_HIDE_SOUND = "Hermes/SheepHide";
	private int perseyDamageSoundIndex;
	private int sheepShowSoundIndex;
	private int sheepHideSoundIndex;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static SacrificeDevilSheepAnim GetInstance () 
	{
		return instance;
	}
	
	/// <summary>
	/// Gets the name of the key.
	/// </summary>
	/// <returns>The key name.</returns>
	public override string GetKeyName () 
	{
		return "_minigame/SacrificeDevilSheep";
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		instance = this;
	}
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	/// <param name="firstInit">If set to <c>true</c> first init.</param>
	public override void Initialize ( bool firstInit ) 
	{
		// Runs only on the first call. It registers this object for the cycle ends of idle, hit
		// and aimIdle and for the attack event inside hit, clones the arrow from the model's first
		// named object, and looks up the sound indices.
		if ( firstInit ) 
		{	
			devilSheepAnim.AddCycleEvent ( ANIM_IDLE_NAME, this );
			devilSheepAnim.AddCycleEvent ( ANIM_HIT_NAME, this );
			devilSheepAnim.AddCycleEvent ( ANIM_AIM_IDLE_NAME, this );
			devilSheepAnim.AddEvent ( ANIM_EVENT_SHEEP_HIT, ANIM_HIT_NAME, this );
			
			this.selfTransform = this.transform;	
			
			Transform arrowPrefab = devilSheepAnim.GetNamedObjects () [0];
			GameObject arrow = (GameObject) Instantiate ( arrowPrefab.gameObject );
			this.arrowTransform = arrow.transform;
			this.arrowTransform.localScale = new Vector3 ( 1, 1, 1);
			
			perseyDamageSoundIndex = SoundsPlayer.Instance.GetFoldexIndex ( PERSY_DAMAGE_SOUNDS );
			sheepShowSoundIndex = SoundsPlayer.Instance.GetFoldexIndex ( SHEEP_SHOW_SOUND );
			sheepHideSoundIndex = SoundsPlayer.Instance.GetFoldexIndex ( SHEEP_HIDE_SOUND );
		}	
		
		// The negative x mirrors the sheep horizontally. The scale and positions below are reset
		// on every Initialize, so a pooled object starts its path over.
		selfTransform.localScale = new Vector3 ( -1.15f, 1.15f, 1.15f);
		
		this.targetPos = this.selfTransform.position;
		this.targetPos.x += 1;

		// Measured from targetPos, the sheep starts 14 left of it and 16 above it, and heads for a
		// point 4.8 left of it and 6.7 above it.
		this.startPos = this.targetPos;
		this.startPos.x -= 14;
		this.startPos.y += 16;
		
		this.selfTransform.position = this.startPos;
		
		this.finishPos = this.targetPos;
		this.finishPos.x -= 4.8f;
		this.finishPos.y += 6.7f;
			
		this.state = State.ToPersey; 
		
		// Parks the arrow far to the left until the attack event places it.
		this.arrowTransform.position = new Vector3 ( -100, 0, 0 );
	}
	
	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play () 
	{
		this.devilSheepAnim.Play ( ANIM_IDLE_NAME );
		SoundsPlayer.Instance.PlayFolder 
			(
				HermesSourcesStorage.Instance.SheepShow, 
				sheepShowSoundIndex, 
				QueueType.NotEnqueueForce 
			);
	}
	
	/// <summary>
	/// Kicks the persey.
	/// </summary>
	public void KickPersey () 
	{
		this.devilSheepAnim.Play ( ANIM_HIT_NAME );
	}
	
	/// <summary>
	/// Kicks the sheep.
	/// </summary>
	public void KickSheep () 
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject ( this );
		
		DevilSheepBoom boom = (DevilSheepBoom)PlayObjectStorage.GetInstance ().
		CreatePlayObjectByName 
			( 
				"_minigame/DevilSheepBoom", 
				this.selfTransform.position, 
				Quaternion.identity, 
				null,
				false
			);
		
		// The boom copies the mirrored scale, and Translate moves it 1.5 along its own local x.
		boom.transform.localScale = this.selfTransform.localScale;
		boom.transform.Translate ( -1.5f, 0, 0 );
		boom.Play ();
		
		SoundsPlayer.Instance.PlayFolder 
			(
				HermesSourcesStorage.Instance.SheepHide, 
				sheepHideSoundIndex, 
				QueueType.NotEnqueueForce 
			);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		Vector3 pos = this.selfTransform.position;
		Quaternion quat = this.selfTransform.rotation;
		
		switch ( this.state )
		{
			case State.ToPersey:			
				// Each frame covers speed*deltaTime of the remaining distance. With speed 8 at 60
				// fps that is about 13% per frame, so the sheep slows as it nears finishPos.
				pos = pos + (this.finishPos-pos)*this.speed*Time.deltaTime;
				this.selfTransform.position = pos;
				Vector3 newPos = new Vector3 ( this.targetPos.x, pos.y, pos.z );
	
				// Vector3.Angle is unsigned. The tilt is the angle between the line to targetPos
				// and the horizontal at the sheep's height, negated and shifted by one degree.
				float angle = Vector3.Angle ( targetPos - pos , newPos - pos );
				quat.eulerAngles = new Vector3 ( 0 ,0 ,-angle-1);                
			    this.selfTransform.rotation = quat;
			
				break;
			
			case State.Ready:
				
				break;
			
			case State.FromPersey:
				// With the default speed of 8, the sheep rises 16 units and turns 80 degrees per
				// second until it passes the start height, then goes back to the pool.
				pos.y += 2.0f * this.speed*Time.deltaTime;
				this.selfTransform.position = pos;
			
				this.selfTransform.Rotate ( new Vector3 ( 0, 0, 10.0f*this.speed*Time.deltaTime ) );
				
				if ( pos.y > startPos.y ) 
				{	
					PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
				}					
				
				break;
		}		
	}
	
	
	/// <summary>
	/// Handles an animation event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="mdScheme">Model scheme.</param>
	public void AnimEvent ( string eventName, ModelSheme mdScheme )
	{
		switch ( eventName )
		{
		case ANIM_EVENT_SHEEP_HIT:

			// The arrow goes 1.85 left of and 0.25 below targetPos, with a z 0.1 less than the
			// player model's. Nothing is placed if the model or the arrow is missing.
			Vector3 armPos = targetPos - new Vector3(1.85f, 0.25f, 0);           
			
			PlayerFall pf = GameInfo.GetInstance().Player as PlayerFall;
			ModelSheme modelScheme = pf.GetComponentInChildren<ModelSheme>();
			if (modelScheme == null)
			{
				return;
			}
			armPos.z = modelScheme.transform.position.z - 0.1f;
			
			if (arrowTransform == null)
			{
				return;
			}
			arrowTransform.position = armPos;
			arrowTransform.rotation = selfTransform.rotation;
			// Matches the sheep's tilt, then flips the arrow 180 degrees about z.
			arrowTransform.Rotate ( new Vector3 ( 0, 0, 180.0f ) );


			SoundsPlayer.Instance.PlayFolder 
			(
				HermesSourcesStorage.Instance.Hero,
				perseyDamageSoundIndex,
				QueueType.NotEnqueueForce
			);		
			

			if ( Cmp_PlayerFallAnimationPlayer.Instance )
		    {
			    Cmp_PlayerFallAnimationPlayer.Instance.PlayHitArrow();	
		    }
			
			
			break;
		}
	}
	
	
	/// <summary>
	/// Handles the end of an animation cycle.
	/// </summary>
	/// <param name="animName">Animation name.</param>
	/// <param name="mdScheme">Model scheme.</param>
	public void AnimCycleEvent ( string animName, ModelSheme mdScheme )
	{
		// Idle loops on itself. Hit is followed by aimIdle, and the end of aimIdle starts the exit
		// flight with idle playing.
		switch ( animName )
		{
		case ANIM_IDLE_NAME:
			this.devilSheepAnim.Play ( ANIM_IDLE_NAME );		
			break;
			
		case ANIM_HIT_NAME:
			this.devilSheepAnim.Play ( ANIM_AIM_IDLE_NAME );		
			break;
			
		case ANIM_AIM_IDLE_NAME:
			this.state = State.FromPersey;
			this.devilSheepAnim.Play ( ANIM_IDLE_NAME );
			break;
		}		
	}
}
