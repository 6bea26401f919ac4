using UnityEngine;

/*  Класс для контроля над звуками игрока. Движение, прыжки, столкновения и прч.
    Всем действиям со звуками обязан посредничок -- PlayerSourcesStorage.Instanse.
 */
public class PlayerBullRiderSounds : ComponentBase
                                    , IPlayerBullRider
{
    //Идентификаторы папок, в которых будут лежать файлы со звуками
    private const string SOUNDS_START_FLY = "Hero/FlyOnBull";					// hero_on_bull
    //--------------------------

    //--------------------------------------------------------------------------
    // переменные


    private PlayerBullRider player;
    private SoundsPlayer soundsPlayer;

    //Идентификаторы папок Audiofoldex
    private static int soundStartFly = -2;										// hero_on_bull

    //--------------------------------------------------------------------------
    //реализация

    public override void Initialize(bool firstInit = false)
    {
		player = playObject.GetComponent<PlayerBullRider>();
		
		if (firstInit)
		{
			player.AddListener(this);
		}

		soundsPlayer = SoundsPlayer.Instance;
		// Step sounds from running are cut as soon as the rider is initialized, so no footsteps
		// play in the air.
		soundsPlayer.EraseQueue (PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
		soundsPlayer.EraseQueue (PlayerSourcesStorage.Instance.AudioSourceStepRight, true);
		if (soundStartFly == -2)   					{soundStartFly = soundsPlayer.GetFoldexIndex(SOUNDS_START_FLY);}		
    }
    //--------------------------------------------------------------------------
    //Query Lists

    //Прыжок на бычащем быке
    public void StartFly()
    {
		// The Say source is cleared first so that a queued running line does not follow the bull
		// replica.
		soundsPlayer.EraseQueue (PlayerSourcesStorage.Instance.AudioSourceSay, true);
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundStartFly, QueueType.NotEnqueueForce);
    }    
}
