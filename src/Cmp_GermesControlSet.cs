/*
 * Owns the single Cmp_GermesControl used in the current mode. GetGermesControl creates it from a
 * prefab: one per level in the Hermes mission pack, one survival prefab otherwise.
 * InstantiateControl replaces any previous instance, parents it here, adds a coin emitter if the
 * prefab has none, and initializes it. Awake clears the static listener list before listeners
 * register again.
 */
using UnityEngine;

/// <summary>
/// ControllerSet.
/// </summary>
public class Cmp_GermesControlSet : ComponentBase
{
	private void Awake () 
	{
		// в Awake будем очищать список листенеров. потому что когда мы делаем рестарт.
		// по идее гермес должен пропадать.. но вот сеттер поля isEnable срабатывает чуть позже, чем добавляет листенера GermesPanel.cs
		// так что рушим все листенеры в Awake  
		Cmp_GermesControl.ClearListenerList();
	}
	
	//--------------------------------------------------------------
	public Cmp_GermesControl GetGermesControl()
	{	
		if ( LevelController.IsMission )
		{
			int levelPackIndex, levelInPack;
			levelPackIndex    = levelInPack = -1;		
			// Both outputs start at -1 in case the call leaves them unchanged.
			LevelController.GetLevelPackLevel( out levelPackIndex, out levelInPack );

			// A new control is made only for the HERMES pack and only when the level differs from
			// the cached one. Any other mission returns the current control, which may be null.
			if ( levelPackIndex > 0 )
			{
				if ( (Constants.LevelPack)levelPackIndex == Constants.LevelPack.HERMES && levelInPack != currentLevel )
				{
					// Clamps to the last prefab. For example, 3 prefabs and level 5 give index 2.
					int					indexGermesArray = Mathf.Min ( germesLevel.Length - 1, levelInPack );
					InstantiateControl( germesLevel[ indexGermesArray ] );
					currentLevel         = levelInPack;
				}
			}
			
		}
		else if ( !currentGermesControl )
		{
			// Outside missions, the survival control is created once and then reused.
			InstantiateControl( germesSurvival );
		}
		return currentGermesControl;
	}
	
	//--------------------------------------------------------------
	public override void Initialize( bool firstInit )
	{}
	
	//--------------------------------------------------------------
	private void InstantiateControl( Cmp_GermesControl germesControl )
	{			
		if ( currentGermesControl )
		{
			Destroy( currentGermesControl.gameObject );
		}
		// Destroy of the old instance takes effect at the end of the frame.
		currentGermesControl = Instantiate( germesControl ) as Cmp_GermesControl;
		
		Transform instanceTransform = currentGermesControl.transform;
		instanceTransform.parent = transform;
		instanceTransform.localPosition = Vector3.zero;
		
		// A prefab without an emitter gets one with this object's emit distance, and this object's
		// emitter is disabled so only the instance emits coins.
		if ( instanceTransform.GetComponent<Cmp_CoinEmitter>() == null )
		{
			Cmp_CoinEmitter instanceEmitter = instanceTransform.gameObject.AddComponent<Cmp_CoinEmitter>();
			Cmp_CoinEmitter thisEmitter     = GetComponent<Cmp_CoinEmitter>();
			instanceEmitter.SetEmitDistance( thisEmitter.GetEmitDistance() );
			thisEmitter.enabled = false;
		}
		currentGermesControl.Initialize( GetComponent<PlayObject>(), true );
		// The second call, with false, turns the collider off and resets elapsedTime in
		// Cmp_GermesControl.
		currentGermesControl.Initialize( false );
		// The new instance takes on this object's active state.
		currentGermesControl.gameObject.SetActiveRecursively( gameObject.active );
	}
	
	//--------------------------------------------------------------
	private void Update ()
	{}
	
	//--------------------------------------------------------------
	[SerializeField]
	private Cmp_GermesControl   germesSurvival;
	[SerializeField]
	private Cmp_GermesControl[] germesLevel;
	private Cmp_GermesControl   currentGermesControl;
	/// <summary>
	/// Starts at -1 so the first Hermes mission level always creates a control.
	/// </summary>
	private int             currentLevel = -1;
}
