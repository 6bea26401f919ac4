/*
 * Wraps Germes's animated body model. It plays the fly, beaten and first fly-out animations,
 * spawns a short-lived puk effect, and plays the matching sound folders. It also supplies the
 * point coins are emitted from. Sound folder indexes are looked up once and kept in statics, with
 * -2 meaning not yet looked up.
 */
using UnityEngine;

/// <summary>
/// Визуальная составляющая Гермеса.
/// </summary>
public class Cmp_GermesVisual : ComponentBase, IAnimEventListener
{
	private const string FIRST_VIEW_SOUNDS = "Hermes/FirstVeiw";
	private const string STOMACH_SOUNDS = "Hermes/Stomach";
	
    private const string ANIM_FLY_NAME = "fly";
    private const string ANIM_RUNAWAY_NAME = "runAway";
	private const string ANIM_FLYAWAY_NAME = "flyoutStart";
	private const string ANIM_BEATEN_NAME = "beaten";
    private const string ANIM_PUK = "puk";

	[SerializeField]
	private ModelSheme  m_germesBody;
	
	[SerializeField]
	private ModelSheme  m_puk;
	
	/// <summary>
	/// Shared by all instances; -2 means the folder index has not been fetched yet.
	/// </summary>
	private static int firstViewIndex = - 2;
	private static int stomachIndex = - 2;

	//--------------------------------------------------------------
	override public void Initialize ( bool firstInit )
	{
		if ( firstViewIndex == -2 )
		{
			firstViewIndex = SoundsManager.Instance.GetFolderIndex ( FIRST_VIEW_SOUNDS );
		}
		
		if ( stomachIndex == -2 )
		{
			stomachIndex = SoundsManager.Instance.GetFolderIndex ( STOMACH_SOUNDS );
		}
		// Each Initialize ends in the plain fly animation with the stomach sound.
		FlyAway( false );
	}

	//--------------------------------------------------------------
	public void Fly ()
	{
		m_germesBody.Play( ANIM_FLY_NAME );
	}
	
	//--------------------------------------------------------------
	public void Beaten ()
	{
		m_germesBody.Play ( ANIM_BEATEN_NAME );
	}

	//--------------------------------------------------------------
    public void FlyAway ( bool firstFly = false )
    {
		if ( firstFly )
		{
			// The first fly-out also spawns a copy of the puk model here. It is registered for
			// cycle events, so AnimCycleEvent destroys it after one ANIM_PUK cycle.
			m_germesBody.Play ( ANIM_FLYAWAY_NAME );

			ModelSheme pukAnim = Instantiate( m_puk ) as ModelSheme;
			pukAnim.AddCycleEvent( ANIM_PUK, this );
			pukAnim.transform.position  = transform.position;
			pukAnim.Play();
		}
		else
		{
			m_germesBody.Play ( ANIM_FLY_NAME );
		}

        // firstFly picks the first-view folder, otherwise the stomach folder. The volume is set to
        // 1 after the sound starts.
        SoundsPlayer.Instance.PlayFolder ( ObjectsSourcesStorage.Instance.AudioSourceSheepHermes, firstFly ? firstViewIndex : stomachIndex, QueueType.NotEnqueueForce );
        ObjectsSourcesStorage.Instance.AudioSourceSheepHermes.volume = 1f;
    }
	
	//--------------------------------------------------------------
	public void Stop ()
	{
		m_germesBody.CurAnimStop();
	}
	
	//--------------------------------------------------------------
	public Transform GetCoinEmmiterPoint ()
	{
		// The emit point is the first entry of the body's named objects; Cmp_GermesControl binds
		// it on first Initialize.
		return m_germesBody.GetNamedObjects()[ 0 ];
	}
	
	//--------------------------------------------------------------
	public void AnimEvent( string eventName, ModelSheme mdScheme )
	{}
	
	//--------------------------------------------------------------
	public void AnimCycleEvent ( string animName, ModelSheme mdScheme )
	{
		// Only the puk copy's cycle is handled; other animation cycles are ignored.
		switch ( animName )
		{
			case ANIM_PUK:
			{
				Destroy( mdScheme.gameObject );
				break;
			}
		}
	}
}
