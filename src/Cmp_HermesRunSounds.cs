/// <summary>
/// Children custom voice audio clip for Germes mini-game
/// </summary>
public class Cmp_HermesRunSounds : ComponentBase, IGermesListener
{
	private const string START_LAST_RUN = "Hero/Hermes/LastRun";
	private const string START_LAST_RUN_REPLIC = "Hero/HermesRun";
	private const string WIN_SOUNDS = "Hermes/Win";
	private const string SHEEPHIT = "Hermes/PerseyHit";
	
	/// <summary>
	/// Shared statics filled once by Initialize(true); -2 means not looked up yet, and until then
	/// PlayFolder gets -2.
	/// </summary>
	private static int startLastRunIndex = -2;
	private static int startLastRunRplIndex = -2;
	private static int winSoundIndex = -2;
	private static int perseyHitIndex = -2;

	//--------------------------------------------------------------
	public void GermesEvent( GermesState germesState, object obj )
	{
		// Only Beaten and SheepHit produce sound here; other states and Distance events are
		// ignored.
		switch ( germesState )
		{
			case GermesState.Beaten:
			{
				SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Hermes, winSoundIndex, QueueType.NotEnqueueForce);
				HermesSourcesStorage.Instance.Hermes.volume = 1f;
				break;
			}
			case GermesState.SheepHit:
			{
				SoundsPlayer.Instance.PlayFolder( HermesSourcesStorage.Instance.Hermes, perseyHitIndex, QueueType.NotEnqueueForce );
				break;
			}
		}
	}

	//--------------------------------------------------------------
    public static void PlayCatchHermesReplic()
    {
		// Both folders are enqueued on the replic source, so the second plays after the first.
		SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, startLastRunIndex, QueueType.Enqueue);
		PlayerSourcesStorage.Instance.AudioSourceReplic.volume = 1f;
		SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, startLastRunRplIndex, QueueType.Enqueue);
    }

	//--------------------------------------------------------------
	override public void Initialize ( bool firstInit )
	{
		if ( firstInit )
		{
			// Registers on first init only. AddListener skips duplicates, and the list is cleared
			// in Cmp_GermesControlSet.Awake.
			Cmp_GermesControl.AddListener( this );

			if ( startLastRunIndex == -2 )
			{
				startLastRunIndex = SoundsManager.Instance.GetFolderIndex ( START_LAST_RUN );
			}
			
			if ( winSoundIndex == -2 )
			{
				winSoundIndex = SoundsPlayer.Instance.GetFoldexIndex( WIN_SOUNDS );
			}
			
			if (startLastRunRplIndex == -2)
			{
				startLastRunRplIndex = SoundsPlayer.Instance.GetFoldexIndex(START_LAST_RUN_REPLIC);
			}

			if ( perseyHitIndex == -2 )
			{
				perseyHitIndex = SoundsPlayer.Instance.GetFoldexIndex( SHEEPHIT );
			}
		}
	}
}
