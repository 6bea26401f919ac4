/*
 * Runs the Germes character as a state machine. SetState prepares each state: position, scale,
 * visual animation, collider and coin emission. It then broadcasts the final state to a static
 * listener list. Update moves and rotates the root transform each frame from the current state and
 * the player's horizontal speed. CheckEvent decides from the run distance when a hidden Germes
 * comes back. Initialize(true) must run first, because it caches the visual, collider, coin
 * emitter and camera that every other method uses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Контроллер Гермеса во время игры.
/// </summary>
public class Cmp_GermesControl : ComponentBase
{
	/// <summary>
	/// Layer the play object is put on while its collider is on; ColliderOff moves it back to
	/// DEFAULT_LAYER.
	/// </summary>
	private const string GERMES_LAYER = "_other/Germes";
	private const string DEFAULT_LAYER = "Default";
	private Collider collider;
	
	private Cmp_GermesVisual m_germes_visual;
	private Cmp_CoinEmitter coinEmitter;

	/// <summary>
	/// Shared by every instance. AddListener skips duplicates, and Cmp_GermesControlSet clears the
	/// list in its Awake.
	/// </summary>
	private static List<IGermesListener> listenerList = new List<IGermesListener>();
    /// <summary>
    /// Scales the random gap chosen in CalculateShowUpDistance; 1 leaves it unchanged and 0.5
    /// halves it.
    /// </summary>
    private static float showUpMultiplier = 1f;
    public static GermesState State { get; private set; }
	/// <summary>
	/// Counts teasing passes. When it has reached teaserNumber, the next TeaseIn becomes CatchFly
	/// instead, and Restart sets it back to 1.
	/// </summary>
	public static int TeaserCounter { get; private set; }

	//--------------------------------------------------------------
	public override void Initialize( bool firstInit )
	{
		if ( firstInit )
		{
			// Takes the first Cmp_GermesVisual among the children, inactive ones included;
			// indexing [0] throws if there is none.
			m_germes_visual = playObject.GetComponentsInChildren<Cmp_GermesVisual>( true )[0];
			State       = GermesState.NONE;
			rootTransform = playObject.transform;
			m_germes    = rootTransform.GetComponent<Germes>();
			// float.MaxValue keeps CheckEvent from ever triggering TeaseIn until Hidden,
			// ForceEnable, MakeEasier or SetShowUpDistance stores a real distance.
			currentShowUpDistance = float.MaxValue;

			Camera camera = Camera.mainCamera;
			// Half the orthographic view width times 12. For example, size 5 and aspect 1.5 give
			// 90 units, and Update hides a chasing Germes that gets that far ahead of the player.
			cameraBorderDistance = camera.orthographicSize * camera.aspect * 12;
		
			collider = playObject.GetComponent<Collider>();
			collider.enabled = false;

			coinEmitter = GetComponent<Cmp_CoinEmitter>();
			coinEmitter.SetEmitPoint( m_germes_visual.GetCoinEmmiterPoint() );

			mainCamera = Camera.mainCamera;
			mainCameraTransform = mainCamera.transform;
		
			// startDistanceInit starts at -1, so only the first pass records the serialized
			// startDistance. TeaseIn zeroes startDistance after using it, and Restart copies it
			// back from here.
			if ( startDistanceInit < 0 )
			{
				startDistanceInit = startDistance;
			}
			
			Restart();
		}

		// Runs on every Initialize, not only the first; this also clears any leftover sheep-hit
		// push and spin.
		ColliderOff();
		
		elapsedTime = 0;
	}

	//--------------------------------------------------------------
	public void Restart()
	{
		// Restarts the teasing cycle and the spawn offset, and clears the closest-distance record.
		// MakeEasier(false) undoes easy mode only if it is active; otherwise it returns at once.
		TeaserCounter      = 1;
		startDistance      = startDistanceInit;
		prevDistanceToPlayer = float.MaxValue;
		MakeEasier(false);
	}
	
	//--------------------------------------------------------------
	public void SetState( GermesState germesState )
	{
		State = germesState;
		// Each state change zeroes the speed; only FlyAway and TeaseIn give it a new start value
		// here, and Update builds on it.
		flySpeed = 0f;
		switch (State)
		{
			case GermesState.FlyAway:
				// Starts from the position given to SetFlyoutPosition. FlyAway(true) plays the
				// first fly-out animation with its puk effect and sound.
				initPos = flyoutStartPosition;
				PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/Germes", initPos, Quaternion.identity, null, false);
				m_germes_visual.transform.localScale = new Vector3(1f, 1f, 1f);
				m_germes_visual.transform.localRotation = Quaternion.AngleAxis(flyAwayAngle, Vector3.forward);
				m_germes_visual.FlyAway(true);
				// While the initial start distance is still unused, FlyAway hands over to TeaseIn
				// at once. The return skips this call's emitter switch and event, because the
				// nested call already ran them for its own state.
				if (startDistance > 0)
				{
					SetState(GermesState.TeaseIn);
					return;
				}
				else
				{
					flySpeed = flyAwayInitSpeed;
				}
				break;
			case GermesState.RunAway:
				m_germes_visual.FlyAway();
				break;
			case GermesState.TeaseAway:
				initPos = rootTransform.position;
				m_germes_visual.FlyAway();
				break;
			case GermesState.Beaten:
				initPos = rootTransform.position;
				m_germes_visual.Beaten();
				break;
			case GermesState.TeaseIn:
				if (State != GermesState.Hidden)
				{
					// HideGermes passes through Hidden, which stops coins, rolls a new show-up
					// distance and sends Hidden to listeners; the requested state is then put
					// back.
					HideGermes();
					State = germesState;
				}
				ColliderOn();
				elapsedTime = 0f;
				float localScaleY = 1f;
				// Below teaserNumber passes there is a coin-flip. Half the time Germes is flipped
				// upside down (scale y -1) with the fly-away animation; otherwise it flies
				// normally. After that it switches to CatchFly and locks the player's emotion to
				// ANGRY until Hidden unlocks it.
				if (TeaserCounter < teaserNumber)
				{
					if (UnityEngine.Random.value > 0.5f)
					{
                        localScaleY = -1f;
						m_germes_visual.FlyAway();
					}
                    else
					{
						m_germes_visual.Fly();
					}
				}
                else
				{
					State = GermesState.CatchFly;
					m_germes_visual.Fly();
					PlayerEmotionManager.LockEmotion(PlayerEmotions.ANGRY);
				}
	            m_germes_visual.transform.localScale = new Vector3(1f, localScaleY, 1f);
                
	            PlayObjectStorage.GetInstance().CreatePlayObjectByName("_minigame/Germes", Vector3.zero, Quaternion.identity, null, false);
                float cameraBorderDist = GetCameraBorderWorldCoord().x;
				// Spawns at the right camera border, flyHeight above the ground. On the first
				// appearance after Restart, it is placed startDistance ahead of the player spawner
				// instead, and zeroing startDistance makes that happen only once.
				initPos               = new Vector3(cameraBorderDist, Ground.GetInstance().GetHeighGround() + flyHeight);
				if (startDistance > 0)
				{
					initPos.x = PlayerSpawner.Instance.transform.position.x + startDistance;
					startDistance = 0;
				}
				rootTransform.position = initPos;
				// Starts at the player's current velocity; Update then recomputes the speed from
				// the player each frame.
				flySpeed = PlayerVelocityInfo.Instance.GetVelocity();
				break;
			case GermesState.Hidden:
				PlayerEmotionManager.UnLockEmotion();
				ColliderOff();
				CalculateShowUpDistance();
				break;
		}
		// Reads State again because the first switch may have changed it, for example TeaseIn to
		// CatchFly. TeaseIn itself has no case, so coin emission is left unchanged in that state.
		switch ( State )
		{
			case GermesState.Hidden:
			{
				coinEmitter.EmitStop();
				coinEmitter.EmitDistanceMultiplyer( 1 );
				coinEmitter.RevertEmitDistance();
				break;
			}
			case GermesState.FlyAway:
			{
				// The first fly-out uses a temporary emit distance; Hidden reverts it with
				// RevertEmitDistance.
				coinEmitter.SetEmitDistanceTemporary( coinStartDistance );
				coinEmitter.EmitDistanceMultiplyer( 1 );
				coinEmitter.EmitStart();
				break;
			}
			case GermesState.Beaten:
			{
				// Beaten emits with multiplier 0.125, against 1 in the other emitting states.
				coinEmitter.EmitDistanceMultiplyer( 0.125f );
				coinEmitter.EmitStart();
				break;
			}
			case GermesState.CatchFly:
			case GermesState.RunAway:
			case GermesState.TeaseAway:
			{
				coinEmitter.EmitDistanceMultiplyer( 1 );
				coinEmitter.EmitStart();
				break;
			}
		}
		// Listeners get the final state. Any nested SetState, such as HideGermes inside TeaseIn,
		// has already sent its own event before this one.
		SendEvent( State, null );
	}

	//--------------------------------------------------------------
	private void SendEvent( GermesState germesEvent, object data )
	{
		// The count is read once, so listeners added during the loop are not called in this pass.
		for ( int i = 0, iMax = listenerList.Count; i < iMax; i++ )
		{
			listenerList[i].GermesEvent( germesEvent, data );
		}
	}
	
	//--------------------------------------------------------------
	public void Update()
	{
		Vector3 currentPosition = rootTransform.position;
		
       	float dt = Time.deltaTime;

		// At 3.5 per second, the sine bob below has amplitude 1 and a period of about 1.8 s;
		// Beaten also uses this value for its spin.
		elapsedTime += dt * 3.5f;

		float offsetY = 0f;
		switch ( State )
		{
			case GermesState.FlyAway:
			{
				offsetY = 0f;
				break;
			}
			default:
			{
				offsetY = Mathf.Sin( elapsedTime );
				break;
			}
		}
		
		Vector3 nextPosition    = Vector3.zero;
		PlayObject player = null;
		switch ( State )
		{
			case GermesState.FlyAway:
			case GermesState.RunAway:
			case GermesState.TeaseAway:
			case GermesState.Beaten:
			{
				// In the away states, the baseline height eases toward flyHeight by a Lerp with
				// factor dt each frame.
				if ( initPos.y != flyHeight )
				{
					initPos.y = Mathf.Lerp( initPos.y, flyHeight, dt );
				}
				
				float cameraBorderDist = GetCameraBorderWorldCoord().x;
				// Once past the right camera border (see GetCameraBorderWorldCoord), Germes is
				// hidden and this frame's movement stops.
				if ( currentPosition.x > cameraBorderDist )
				{
					HideGermes();
					return;
				}
				player = GameInfo.GetInstance().Player;
				if ( player == null )
				{
					return;
				}
				// Adds the player's own horizontal movement this frame, read from the player by
				// its tag, so Germes keeps pace with the player. Unknown tags add nothing.
				float additionalSpeed = 0f;
				switch ( player.tag )
				{
					case "PlayerBullRider":
					{
						additionalSpeed = ((PlayerBullRider)player).GetSpeed().x * dt;
						break;
					}
					case "PlayerFall":
					{
						additionalSpeed = PlayerVelocityInfo.Instance.GetVelocity() * dt;
						break;
					}
					case "PlayerSheepRider":
					{
						additionalSpeed = ((PlayerSheepRider)player).GetVelocity().x * dt;
						break;
					}
					case "Player":
					{
						additionalSpeed = ((Player)player).GetVelocityX() * dt;
						break;
					}
				}
				nextPosition = new Vector3( currentPosition.x + flySpeed * dt + additionalSpeed, offsetY + initPos.y );
				// The speed keeps growing, by speedFlyAway per second in FlyAway and by speedAway
				// otherwise. For example, speedAway 5 gives an extra 10 units per second after 2
				// s.
				if ( State == GermesState.FlyAway )
				{
					flySpeed += dt * speedFlyAway;
				}
				else
				{
					flySpeed += dt * speedAway;
				}
				break;
			}
			case GermesState.CatchFly:
			case GermesState.TeaseIn:
			{
				player = GameInfo.GetInstance().Player;
				if ( player == null )
				{
					return;
				}
				// When chasing, the speed is the player's speed times the teaser or catch
				// coefficient. Bull and sheep riders also get their factors, which easy mode
				// halves, so a product below 1 lets the player close in.
				float speedK = speedCoefTeaser;
				if ( State == GermesState.CatchFly )
				{
					speedK = speedCoefCatch;
				}
				switch ( player.tag )
				{
					case "PlayerBullRider":
					{
						flySpeed = ((PlayerBullRider)player).GetSpeed().x * speedK * bullFactor;
						break;
					}
					case "PlayerSheepRider":
					{
						flySpeed = ((PlayerSheepRider)player).GetVelocity().x * speedK * sheepFactor;
						break;
					}
					case "PlayerFall":
					{
						flySpeed = PlayerVelocityInfo.Instance.GetVelocity() * speedK;
						break;
					}
					case "Player":
					{
						flySpeed = ((Player)player).GetVelocityX() * speedK;
						break;
					}
				}
				Vector3 playerPos = player.transform.position;
				nextPosition.x = currentPosition.x + flySpeed * dt;
				nextPosition.y = offsetY + initPos.y;
				// Each sheep hit adds 1 to sheepHitImpulse.x, pushing Germes back sheppHitFactor
				// units per second per hit. The push then fades toward zero by a Lerp with factor
				// 2*dt.
				nextPosition.x -= sheepHitImpulse.x * sheppHitFactor * dt;
				sheepHitImpulse = Vector3.Lerp( sheepHitImpulse, Vector3.zero, dt * 2f );

				if ( State == GermesState.CatchFly )
				{
					// The distance is cut to an int, and Distance is sent only when it reaches a
					// new minimum. The record is reset by Restart and HideGermes.
					int distToPlayer = (int)( nextPosition.x - playerPos.x );
					if ( distToPlayer < prevDistanceToPlayer )
					{
						prevDistanceToPlayer = distToPlayer;
						SendEvent( GermesState.Distance, prevDistanceToPlayer );
					}
				}
				// Only while passes remain: coming within teaserFlyAwayMaxDistance / TeaserCounter
				// of the player counts a pass and flies away. For example, with 30 the first pass
				// triggers at 30 units and the second at 15. This frame's position is still
				// written afterwards.
				if ( TeaserCounter < teaserNumber && nextPosition.x < playerPos.x + teaserFlyAwayMaxDistance / TeaserCounter )
				{
					TeaserCounter++;
					SetState( GermesState.TeaseAway );
				}
				// Germes is never placed behind the player.
				if ( nextPosition.x < playerPos.x )
				{
					nextPosition.x = playerPos.x;
				}
				// Getting farther ahead than cameraBorderDistance resets the pass count to 1 and
				// hides Germes, so the teasing starts over on the next appearance.
				if ( nextPosition.x > playerPos.x + cameraBorderDistance )
				{
					TeaserCounter = 1;
					HideGermes();
					return;
				}
				break;
			}
		}
		
		nextPosition.z = currentPosition.z;
		
		rootTransform.localPosition = nextPosition;
		
		float angle = 0f;
		switch ( State )
		{
			case GermesState.Beaten:
				angle = -elapsedTime * 300;
				break;
			case GermesState.FlyAway:
				angle = flyAwayAngle;
				break;
			
			case GermesState.CatchFly:
			case GermesState.TeaseIn:
				// With no movement this frame it returns early, keeping the last rotation and
				// avoiding an angle from a zero vector.
				if ( nextPosition == currentPosition )
				{
					return;
				}
				Vector3 diff  = nextPosition - currentPosition;
				// Converts the clockwise-from-up angle into a counter-clockwise angle from +x. For
				// example, moving right, (1,0), gives 90 and becomes 0.
				angle         = -( CalculateAngle360( diff ) - 90f );
				// Adds the sheep-hit wobble: impulse * sin(impulse*pi) * 5 times sheepHitDir. For
				// example, an impulse of 0.5 gives 2.5 degrees times the direction. The impulse
				// fades by a Lerp with factor dt.
				angle          += sheepHitDir *( sheepHitRotateImpulse * Mathf.Sin ( sheepHitRotateImpulse * Mathf.PI ) * 5f );
				sheepHitRotateImpulse   = Mathf.Lerp( sheepHitRotateImpulse, 0f, dt );
				break;
		}
		
		rootTransform.rotation = Quaternion.AngleAxis( angle, Vector3.forward );
	}

	//--------------------------------------------------------------
	private void ColliderOff()
	{
		// Besides turning off collision, clears the sheep-hit push and spin, so a new appearance
		// starts with none left over.
		playObject.gameObject.layer = LayerMask.NameToLayer(DEFAULT_LAYER);
		collider.enabled          = false;
		sheepHitImpulse           = Vector3.zero;
		sheepHitRotateImpulse     = 0f;
		sheepHitDir               = 1f;
	}
	
	//--------------------------------------------------------------
	private void ColliderOn()
	{
		playObject.gameObject.layer = LayerMask.NameToLayer(GERMES_LAYER);
		collider.enabled          = true;
	}

	//--------------------------------------------------------------
	public void CheckEvent()
	{
		// isEnable is serialized and is toggled by ForceDisable and ForceEnable.
		if ( !isEnable )
		{
			return;
		}
		float distance = GameInfo.GetInstance().GetRun();
		// A hidden Germes comes back once the run passes the stored distance. Resetting the
		// distance to MaxValue makes this fire only once.
		if ( currentShowUpDistance < distance && State == GermesState.Hidden )
		{
			currentShowUpDistance = float.MaxValue;
			SetState( GermesState.TeaseIn );
		}
		if ( rootTransform && State != GermesState.Hidden )
		{
			// After 500 units of run, a visible Germes that is 0 to 20 units ahead of the run
			// distance re-enters TeaseIn, unless the player is already ANGRY.
			float germesPositionX = rootTransform.position.x - distance;
			if ( distance > 500 )
			{
				if ( germesPositionX < 20 && germesPositionX > 0 && PlayerEmotionManager.GetCurrentEmotion () != PlayerEmotions.ANGRY )
				{
					currentShowUpDistance = float.MaxValue;
					SetState(GermesState.TeaseIn);
				}
			}
		}
	}

	//--------------------------------------------------------------
	private Vector3 GetCameraBorderWorldCoord()
	{
		float halfHeightCamera    = mainCamera.orthographicSize;
		// The right view edge plus 1.25 units; only x is used. For example, camera x 100, size 5
		// and aspect 1.6 give 109.25.
		Vector3 cameraBorderPosition = new Vector3( mainCameraTransform.position.x + halfHeightCamera * mainCamera.aspect, halfHeightCamera );
		cameraBorderPosition.x          += 1.25f; // вот эту хреновину пришлось вернуть, а то Германос начал пропадать далеко от игрока. там где индикатор гермеса
		return cameraBorderPosition;
	}
	
	//--------------------------------------------------------------
	private void HideGermes()
	{
		// Clearing the record lets the next CatchFly report Distance events from the start again.
		prevDistanceToPlayer = float.MaxValue;
		PlayObjectStorage.GetInstance().DeactivatePlayObject ( m_germes );
		SetState( GermesState.Hidden );
	}
	
	//--------------------------------------------------------------
	private void CalculateShowUpDistance()
	{
		// The first range is used until battleCount reaches 2, and the after-battle range from
		// then on.
		if ( Cmp_BattleGermesGame.Instance.battleCount < 2 )
		{
			// Первый GermesGame очень тяжелый для некоторых игроков.
			currentShowUpDistance = GameInfo.GetInstance().GetRun() + UnityEngine.Random.Range( showUpIntervalMin, showUpIntervalMax );
		}
		else
		{
			currentShowUpDistance = GameInfo.GetInstance().GetRun() + UnityEngine.Random.Range( showUpAfterBattleMin, showUpAfterBattleMax );
		}

        // Rescales only the gap and then keeps at least 1 unit ahead. For example, run 1000, gap
        // 200 and multiplier 0.5 give 1100; a multiplier of 0 gives 1001.
        currentShowUpDistance  = GameInfo.GetInstance().GetRun() + ( currentShowUpDistance - GameInfo.GetInstance().GetRun() ) * showUpMultiplier;
        currentShowUpDistance  = Mathf.Max( currentShowUpDistance, GameInfo.GetInstance().GetRun() + 1);
	}
	
	//--------------------------------------------------------------
	private static float CalculateAngle360( Vector3 viewCoord )
	{
		// Atan2 with x and y swapped gives the clockwise angle from +y. Negative angles are
		// wrapped, so (-1,0) becomes 270.
		float angle = Mathf.Atan2( viewCoord.x, viewCoord.y ) * Mathf.Rad2Deg;

		if (angle < 0)
		{
			angle = 360 + angle;
		}
		return angle;
	}
	
	//--------------------------------------------------------------
	public void OnCollisionEnter( Collision coll )
	{
		GameObject go = coll.gameObject;
		switch (go.tag)
		{
			case "PlayerSheepRider":
			case "Player":
			{
				// Touching the player starts the battle only in CatchFly; in any other state the
				// contact is ignored.
				if ( State == GermesState.CatchFly )
				{
					StartBattle();
				}
				break;
			}
			case "SheepFly":
			{
				Vector3 vel = coll.relativeVelocity;
				// Each hit adds to the horizontal push with no cap. The vertical part takes the
				// hit's relative vertical speed limited to ±7.5 (for example, 10 becomes 7.5) and
				// is used only as the spin impulse.
				sheepHitImpulse.x++;
				if ( vel.y > 0 )
				{
					sheepHitImpulse.y = Mathf.Min( vel.y, 7.5f );
				}
				else
				{
					sheepHitImpulse.y = Mathf.Max( vel.y, -7.5f );
				}
				
				ContactPoint contact       = coll.contacts[0];
				Vector3 relativeCoord  = contact.point - collider.bounds.center;
				
				sheepHitRotateImpulse = sheepHitImpulse.y;
			
				// Uses the first contact's x offset from the collider centre, with magnitude at
				// least 1. For example, 2 to the right gives 2, and 0.5 to the left gives 1.
				if ( relativeCoord.x > 0 )
				{
					sheepHitDir = Mathf.Max( relativeCoord.x, 1f );
				}
				else
				{
					sheepHitDir = Mathf.Min( relativeCoord.x, -1f );
				}
				sheepHitDir *= -1;
				if ( relativeCoord.x > 0 )
				{
					sheepHitDir *= -1;
				}
				
				// Cmp_HermesRunSounds plays a hit sound on this event.
				SendEvent(GermesState.SheepHit, null);
				break;
			}
		}
	}
	
	//--------------------------------------------------------------
	private void StartBattle()
	{
		// Pauses the highscore, hides the avatar, turns collision off and deactivates both the
		// player and Germes. It then spawns the battle object halfway between them, plus a
		// SheepBag for a sheep rider.
		HighscoreManager.Instance.Pause = true;
		Avatar.Instance.AnimateHide ();
		ColliderOff ();

		PlayObject player = GameInfo.GetInstance().Player;
		PlayObjectStorage.GetInstance().DeactivatePlayObject ( player );
		PlayObjectStorage.GetInstance().DeactivatePlayObject ( m_germes );
					
		Vector3 germesPosition = rootTransform.position;
		Vector3 vectorToPlayer = player.transform.position - germesPosition;
				
		Vector3 offsetHit  = germesPosition + vectorToPlayer * 0.5f;
		
		if ( player.tag == "PlayerSheepRider" )
		{
			PlayObjectStorage.GetInstance ().CreatePlayObjectByName ( "_other/SheepBag", offsetHit, Quaternion.identity, null, false);
		}

		PlayObjectStorage.GetInstance().CreatePlayObjectByName ( "_minigame/BattleGermes", offsetHit, Quaternion.identity, null, false);
		// Keeps the pass count at its limit, so any later TeaseIn goes straight to CatchFly until
		// Restart.
		TeaserCounter = teaserNumber;
	}
	
	//--------------------------------------------------------------
	public void Deactivate()
	{
		Debug.Log("Deactivate");
		// Unlike HideGermes, this only changes state; it does not deactivate the Germes play
		// object.
		if (State !=  GermesState.Hidden)
		{
			SetState(GermesState.Hidden);
		}
	}
	
	//--------------------------------------------------------------
	public static void AddListener( IGermesListener listener )
	{
		if ( listenerList.Contains( listener ) )
		{
			return;
		}
		listenerList.Add( listener );
	}
	
	//--------------------------------------------------------------
	public static void ClearListenerList()
	{
		listenerList.Clear ();
	}
	
	//--------------------------------------------------------------
	public void MakeEasier( bool val )
	{
		// MakeEasier(true) halves the show-up ranges and the bull and sheep factors, so Germes
		// appears about twice as often and chases riders more slowly. MakeEasier(false) doubles
		// them back only when easy mode is on. Either way, a new show-up distance is then picked.
		if ( !isEasy && !val )
		{
			return;
		}
		isEasy = true;

		float   mult    = 0.5f;
		if ( !val )
		{
			mult    = 1f / mult;
			isEasy = false;
		}

		showUpIntervalMax           *= mult;
		showUpIntervalMin           *= mult;
		showUpAfterBattleMax        *= mult;
		showUpAfterBattleMin        *= mult;
		sheepFactor                 *= mult;
		bullFactor                  *= mult;
		
		CalculateShowUpDistance();
	}

	//--------------------------------------------------------------
	public void ForceStartBattle()
	{
		// Sets the developer flag, enters CatchFly directly (which starts coin emission) and
		// starts the battle at once.
		DeveloperMenu.Activated = true;
		SetState( GermesState.CatchFly );
		StartBattle();
	}
	
	//--------------------------------------------------------------
	public void ForceDisable ()
	{
		Restart();
		HideGermes();
		// With isEnable false, CheckEvent returns immediately, so Germes stays hidden until
		// ForceEnable.
		isEnable = false;
	}
	
	//--------------------------------------------------------------
	public void ForceEnable ()
	{
		// Picks a fresh show-up distance before enabling, so an old value cannot fire at once.
		CalculateShowUpDistance();
		isEnable = true;
	}
	
	//--------------------------------------------------------------
	public void SetShowUpDistance( float distance )
	{
		// An absolute run distance, compared by CheckEvent against GameInfo's run value.
		currentShowUpDistance = distance;
	}

    public static void SetShowUpMultiplier(float multiplier)
    {
        // Affects only distances picked afterwards, not the one already stored.
        showUpMultiplier = multiplier;
    }
	
	//--------------------------------------------------------------
	public void SetFlyoutPosition( Vector3 position )
	{
		flyoutStartPosition = position;
	}

	//--------------------------------------------------------------
	public bool IsEnabled()
	{
		return isEnable;
	}
	
	//--------------------------------------------------------------
	[SerializeField] private bool isEnable;
	
	private bool isEasy;

	private Germes      m_germes;

	private Transform   rootTransform;
	private Transform   mainCameraTransform;
	private Camera      mainCamera;
	
	private float       elapsedTime;
	private float       flySpeed;
	
	private Vector3     dir;
	
	[SerializeField]
	private float       flyHeight;
	
	/// <summary>
	/// Spawn point; its y is the baseline the bobbing sine is added to.
	/// </summary>
	private Vector3     initPos;
	
	[SerializeField]
	private int         startDistance;
	
	[SerializeField] 
	private float       showUpIntervalMin;
	[SerializeField]
	private float       showUpIntervalMax;
	[SerializeField]
	private float       showUpAfterBattleMin;
	[SerializeField]
	private float       showUpAfterBattleMax;
	
	private float       currentShowUpDistance;
	
	[SerializeField]
	private float       speedCoefTeaser;
	[SerializeField]
	private float       speedCoefCatch;

	[SerializeField]
	private int         teaserNumber;
	
	[SerializeField]
	private float       teaserFlyAwayMaxDistance;
	
	[SerializeField]
	private float       sheepFactor;
	[SerializeField]
	private float       bullFactor;
	
	private int     startDistanceInit = -1;
	
	[SerializeField]
	private float       sheppHitFactor;
	
	private float       cameraBorderDistance;
	
	/// <summary>
	/// x counts the backward push from sheep hits; y holds the last hit's clamped vertical speed.
	/// </summary>
	private Vector3  sheepHitImpulse = Vector3.zero;
	private float    sheepHitDir     = 1f;

	private float prevDistanceToPlayer;
	private float sheepHitRotateImpulse;
	
	[SerializeField]
	private float coinStartDistance;

	[SerializeField]
	private float speedFlyAway;
	[SerializeField]
	private float speedAway;
	
	private Vector3 flyoutStartPosition;

	/// <summary>
	/// Tilt in degrees used for the visual and the root while in FlyAway.
	/// </summary>
	private float flyAwayAngle = 1f;

	private float flyAwayInitSpeed = 10f;
}
