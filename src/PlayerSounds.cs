/*
 * Plays the on-foot player's voice and effect sounds. It listens to the player for jumps,
 * landings, collisions and events, and to the head for emotion changes. Folder indices are looked
 * up once and kept in statics. The last emotion picks the flavour of jump-on lines, and a shared
 * timer spaces those lines out. Flags carry state from a collision to the next jump: a barrier
 * bounce, a fallen-sheep landing or a line just spoken. Most playback goes through SoundsPlayer
 * onto the sources of PlayerSourcesStorage.
 */
using UnityEngine;

/*  Класс для контроля над звуками игрока. Движение, прыжки, столкновения и прч.
    Всем действиям со звуками обязан посредничок -- PlayerSourcesStorage.Instanse.
 */
public class PlayerSounds : ComponentBase, IPlayer, IPlayerHeadListener
{
    //Идентификаторы папок, в которых будут лежать файлы со звуками
    private const string SOUNDS_JUMP_VARIANT_ONE = "Hero/Jump";													// hero_jump
	private const string SOUNDS_JUMP_VARIANT_TWO = "Hero/Jump 1";												// hero_jump 1 (1)
	
	private const string SOUNDS_JUMP_ON = "Hero/JumpOn";														
    //--------------------------
    private const string SOUNDS_JUMP_ON_HAPPY = "Hero/JumpOn/Happy";											// hero_reaction_jump_fairplay (1)
	private const string SOUNDS_JUMP_ON_HYSTERIC = "Hero/JumpOn/Hysteric";										// Hero_reaction_jump_hysteria
	private const string SOUNDS_JUMP_ON_SCARY = "Hero/JumpOn/Scary";											// hero_hmpf есть ли жизнь на Марсе(1).m4a
	private const string SOUNDS_JUMP_ON_SUSPICIOUS = "Hero/JumpOn/Suspicios";									// hero_hmpf Если враги не сдаются, их надо заставить сдаться(1)
    //--------------------------
    private const string SOUNDS_JUMP_ON_HERMES = "Hero/HermesRun";
    private const string SOUNDS_JUMP_ON_SHEEPFALLEN = "Hero/JumpOn/Sheep Falled";
    //--------------------------
    private const string SOUNDS_LEVITATION = "Hero/Levitation";													// hero_requiem
    private const string SOUNDS_LAND = "Hero/Landing";															// hero_landing
	//------------------------------------------------------------------------------------------
	private const string SOUNDS_STEP_LEFT = "Hero/Steps/Left";													// hero_step 1
	private const string SOUNDS_STEP_RIGHT = "Hero/Steps/Right";												// hero_step 2
    private const string SOUNDS_STEP_COLLISION_NO_DEATH = "Hero/FallNoDeath";									// hero_standart_clock
    //--------------------------
    private const string SOUNDS_JUMPON_RUNNER = "Hero/JumpOn/Runner";
    private const string SOUNDS_JUMPON_STICK = "Hero/JumpOn/PowerlifterStick";


    //--------------------------------------------------------------------------
    // переменные

    private Player player;
    private SoundsPlayer soundsPlayer;

    //Здесь храним последнюю эмоцию, которую проиграли
    //Используется для звуков прыжка на препятствия. 
    private static PlayerEmotions currentEmotion;

    //время, когда проигрывали последний реплик
    private static float replicLastTime = 0;

    //время, через которое игрок будет говорить реплик
    private float replicTimeInterval = 0;

    //говорили ли Персей своё JumpOn
    private bool wasJumpOn = false;

    //нужно ли говорить JumpOn
    private bool needJumpOn = true;

    //отскочил ли Персик от препятствия
    private bool jumpOnBarrier = false;

    /// <summary>
    /// Set by JumpOnSheepFlyGround and used up by the next airborne Jump, which then plays the
    /// fallen-sheep folder instead of the usual support clip.
    /// </summary>
    private bool needBdun = false;

    //Идентификаторы папок Audiofoldex
    private static int soundJumpVariantOne = -2;	
	private static int soundJumpVariantTwo = -2;  		
	private static int soundJumpOn = -2;				
	private static int soundJumpOnHappy = -2;			
	private static int soundJumpOnHysteric = -2; 		
	private static int soundJumpOnScary = -2;			
	private static int soundJumpOnSuspicios = -2;		
    private static int soundJumpOnHermes = -2;
    private static int soundJumpOnSheepFallen = -2;
    private static int soundLand = -2;
	private static int soundStepLeft = -2;				
	private static int soundStepRight = -2;				
	private static int soundCollisionNoDeath = -2;		
	private static int soundLevitation = -2;
    private static int soundRunner = -2;
    private static int soundStick = -2;


    //--------------------------------------------------------------------------
    //управление со стороны

    //Устанавливает время проигрыша последнего реплика
    public static void SetReplicLastTime(float value)
    {
        // Lets other code restart the replic timer. Update keeps adding frame time to it, and
        // CollisionWith compares it with the interval.
        replicLastTime = value;
    }

    //--------------------------------------------------------------------------
    //реализация

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            // Registration happens only on the first init, for both the player events and the
            // head's emotion events.
            player = playObject.GetComponent<Player>();
            player.AddListener(this);
            player.GetComponentInChildren<Cmp_PlayerVHead>().AddListener(this);
        }
			
		soundsPlayer = SoundsPlayer.Instance;

		// -2 marks an index that is not yet resolved. The statics keep each index once found, so
		// later instances skip the folder lookup.
		if (soundJumpVariantOne == -2)   			{soundJumpVariantOne = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_VARIANT_ONE);}
		if (soundJumpVariantTwo == -2)   			{soundJumpVariantTwo = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_VARIANT_TWO);}					
		if (soundJumpOn == -2)      				{soundJumpOn = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON);}				
		if (soundJumpOnHappy == -2) 				{soundJumpOnHappy = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HAPPY);}
		if (soundJumpOnHysteric == -2)   			{soundJumpOnHysteric = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HYSTERIC);}
		if (soundJumpOnScary == -2)   				{soundJumpOnScary = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SCARY);}
		if (soundJumpOnSuspicios == -2)   			{soundJumpOnSuspicios = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SUSPICIOUS);}		
		if (soundLand == -2)   						{soundLand = soundsPlayer.GetFoldexIndex(SOUNDS_LAND);}
		if (soundStepLeft == -2)   					{soundStepLeft = soundsPlayer.GetFoldexIndex(SOUNDS_STEP_LEFT);}			
		if (soundStepRight == -2)   				{soundStepRight = soundsPlayer.GetFoldexIndex(SOUNDS_STEP_RIGHT);}
		if (soundCollisionNoDeath == -2)   			{soundCollisionNoDeath = soundsPlayer.GetFoldexIndex(SOUNDS_STEP_COLLISION_NO_DEATH);}	
        if (soundJumpOnHermes == -2)                { soundJumpOnHermes = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HERMES); }
        if (soundJumpOnSheepFallen == -2)           { soundJumpOnSheepFallen = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SHEEPFALLEN); }
        if (soundLevitation == -2)   				{soundLevitation = soundsPlayer.GetFoldexIndex(SOUNDS_LEVITATION);}
        if (soundRunner == -2)                      { soundRunner = soundsPlayer.GetFoldexIndex(SOUNDS_JUMPON_RUNNER); }
        if (soundStick == -2)                       { soundStick = soundsPlayer.GetFoldexIndex(SOUNDS_JUMPON_STICK); }

         // Each initialization starts again from the HAPPY emotion until the head reports another.
         currentEmotion = PlayerEmotions.HAPPY;
    }

	/// <summary>
	/// Exposes the emotion last reported by the head, shared across instances.
	/// </summary>
	public static PlayerEmotions LastEmotion {get { return currentEmotion; }}
		
	//--------------------------------------------------------------------------
	//Query Lists

	// Запуск
    public void Created()
    {

    }

    // Бег
    public void Run()
    {

    }

    // Прыжок
    public void Jump()
    {
        //идем по земле
        if (!player.IsFly())
        {
			// Random.Range with ints excludes 10, so the values 0 to 5 out of 0 to 9 give variant
			// one about 60% of the time.
			bool variantOne = Random.Range(0, 10) < 6;
			soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, variantOne  ? soundJumpVariantOne : soundJumpVariantTwo, QueueType.NotEnqueue);
			// Variant one plays at 0.7 volume and the other at its constant; the volume is set
			// right after playback starts.
			PlayerSourcesStorage.Instance.AudioSourceJump.volume = variantOne ? 0.7f : SoundsConstants.PERSEY_JUMP_VARIANT_2;
        }
        //летим
        else
        {
            //отскочил от препятствия, ничего не говорит
            if (jumpOnBarrier)
            {
                // A bounce off a barrier silences exactly one airborne jump, and the flag clears
                // here.
                jumpOnBarrier = false;

            }
            else
            {
                // needBdun takes priority over the support clip and is cleared once played.
                if (needBdun)
                {
                    soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, soundJumpOnSheepFallen, QueueType.NotEnqueueForce);
                    needBdun = false;
                }
                else
                    soundsPlayer.PlayClip(PlayerSourcesStorage.Instance.AudioSourceJump, SoundsManager.Instance["Hero/Jump/hero_jump_on_support"], QueueType.NotEnqueueForce);

				PlayerSourcesStorage.Instance.AudioSourceJump.volume = SoundsConstants.PERSEY_JUMP_ON_SUPPORT;
				// This alternates the jump-on line. After a collision speaks it, the next airborne
				// jump clears needJumpOn, so the following collision stays quiet, and the jump
				// after that enables the line again.
				if (wasJumpOn)
                {
                    needJumpOn = false;
                    wasJumpOn = false;
                }
                else
                {
                    needJumpOn = true;
                }
            }

        }
    }

    // Смерть
    public void Die()
    {

    }

    // Смерть от...
    public void DieOf(PlayObject killer)
    {

    }

    //Приземление на призеленый твердый грунт
    public void LandGround()
    {
		// Every ground landing plays the landing folder on its own source.
		soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundLand, QueueType.NotEnqueueForce);
    }

    // Левитация
    public void Levitation()
    {
    }

    //Столкновения
    public void CollisionWith(string tag, bool isJumpDown)
    {
		// isJumpDown marks landing on top of something. Other hits only play the no-death sound,
		// and only while invulnerable.
		if (isJumpDown)
		{
			//кидаем реплику
			switch (tag)
			{
				//скакнул на барьер -- ничего не говорит
				case "Barrier":
                {
                    // Invulnerable barrier hits play the no-death sound. Either way, jumpOnBarrier
                    // keeps the next jump silent.
                    if (player.IsInvulnerable())
                    {
                        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundCollisionNoDeath, QueueType.NotEnqueue);
                    }

					jumpOnBarrier = true;
				}
				break;
				
				//скакнул на овцу -- UPD: убрал реплик от овцы из Jump on потому что играется bdum
				case "Sheep":
					break;
				
                //скакнул на что-то ref -- реплик с вероятностью 30%
				default:
                    // -1 means no line is chosen.
                    int snd = -1;

                
                    // replicTimeInterval starts at 0, so the first check passes as long as the
                    // timer is not negative. After that, the timer is reset and a new interval is
                    // drawn.
                    if (replicLastTime >= replicTimeInterval)
                    {
                        replicLastTime = 0;
                        // The next line waits a random time between the min and max interval
                        // constants; the float Range includes both ends.
                        replicTimeInterval = Random.Range(SoundsConstants.PERSEY_MIN_REPLIC_INTERVAL, SoundsConstants.PERSEY_MAX_REPLIC_INTERVAL);

                    
                        // While the CatchFly state holds, no emotion line plays, though the timer
                        // has already been reset.
                        if (Cmp_GermesControl.State == GermesState.CatchFly)
                        {
                            snd = -1;
                        }
                        else
                        {
                            // Emotions not listed here leave snd at -1, so no line plays.
                            switch (currentEmotion)
					        {
						        case PlayerEmotions.HAPPY:						snd = soundJumpOnHappy;	break;
						        case PlayerEmotions.SUSPICIOUS:					snd = soundJumpOnSuspicios;	break;
						        // Each Range(0, 2) call gives 0 or 1, so scary and hysteric choose
						        // between two folders with even odds.
						        case PlayerEmotions.SCARY:						snd = Random.Range(0, 2) == 0 ? soundJumpOnSuspicios : soundJumpOnScary;		break;
						        case PlayerEmotions.HYSTERIC:					snd = Random.Range(0, 2) == 0 ? soundJumpOnScary : soundJumpOnHysteric;		break;
					        }
                        }
                    

                        if (snd != -1)
                        {
							// Emotion lines go to the replic source, which StopReplic can cut
							// short.
							soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, snd, QueueType.NotEnqueue);
                        }
                    }
                    else
                    {
                        // Between timed lines, only the plain jump-on line may play, and only when
                        // needJumpOn allows it.
                        if (needJumpOn)
                        {
                            // This is about a 30% chance; the float range includes its ends, so a
                            // roll of exactly 0.3 still counts.
                            if (Random.Range(0f, 1f) <= .3f)
                            {
                                snd = soundJumpOn;
                                // The plain line uses the say source at its own volume.
                                soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, snd, QueueType.NotEnqueue);

                                PlayerSourcesStorage.Instance.AudioSourceSay.volume = SoundsConstants.PERSEY_JUMPON_SIMPLE;

                                wasJumpOn = true;
                            }
                        }
                    }
				break;
			}

            // -2 here means the tag has no effect sound. Runner and PowerLifterStick add one on
            // top of any line chosen above.
            int soundOn = -2;

            switch (tag)
            {
                case "Runner":
                    soundOn = soundRunner;
                    break;

                case "PowerLifterStick":
                    soundOn = soundStick;
                    break;
            }

            if (soundOn != -2)
            {
                // Effect sounds play at full volume on the effect source, apart from the voice
                // sources, so both can sound at once.
                SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceEffect, soundOn,  QueueType.NotEnqueueForce);
                PlayerSourcesStorage.Instance.AudioSourceEffect.volume = 1;
            }
		}
        else
        {
            if (player.IsInvulnerable())
            {
                soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCollision, soundCollisionNoDeath, QueueType.NotEnqueue);
            }
        }
    }

	//шажки
	public void PlayRunSounds(bool left)
	{
		soundsPlayer.EraseQueue (PlayerSourcesStorage.Instance.AudioSourceStepLeft, false);
		soundsPlayer.EraseQueue (PlayerSourcesStorage.Instance.AudioSourceStepRight, false);
		if (left)
		{
			PlayerSourcesStorage.Instance.AudioSourceStepLeft.clip = SoundsManager.Instance.GetRandomClipFromFolder(soundStepLeft);
			// Pitch follows Time.timeScale, so steps slow down and speed up with game time; a time
			// scale of 0.5 halves the pitch.
			PlayerSourcesStorage.Instance.AudioSourceStepLeft.pitch = Time.timeScale;
			PlayerSourcesStorage.Instance.AudioSourceStepLeft.Play();
			// Volume is set back to full for every step.
			PlayerSourcesStorage.Instance.AudioSourceStepLeft.volume = 1f;
		}
		else
		{
			PlayerSourcesStorage.Instance.AudioSourceStepRight.clip = SoundsManager.Instance.GetRandomClipFromFolder(soundStepRight);
			PlayerSourcesStorage.Instance.AudioSourceStepRight.pitch = Time.timeScale;
			PlayerSourcesStorage.Instance.AudioSourceStepRight.Play();
			PlayerSourcesStorage.Instance.AudioSourceStepRight.volume = 1f;
		}
	}

    public void Invulnerable(float time)
    {

    }

    public void JumpOnSheepFlyGround()
    {
        // This only sets the flag; the sound plays on the next airborne Jump.
        needBdun = true;
    }

    public void StopReplic()
    {
        if (PlayerSourcesStorage.Instance.AudioSourceReplic.isPlaying)
        {
            SoundsPlayer.Instance.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceReplic, true);
        }
    }
		//--------------------------------------------------------------------------
		// unity

        public void PlayerEvent(EPlayerEvent plEvent, object obj)
        {
            switch (plEvent)
            {
                // Levitation start plays the levitation folder unless the cloak is lost; other
                // events are ignored.
                case EPlayerEvent.LevitationStart: 
                    if (!PlayerCloakLife.CloakLost)
                        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLevitation, soundLevitation, QueueType.NotEnqueue);
                break;
            }
        }

		void Update()
		{
			// replicLastTime is static, so every instance adds to the same timer each frame.
			replicLastTime += Time.deltaTime;

			//помогалка в редакторе
			if (player == null)
			{
				player = playObject.GetComponent<Player>();
			}
		}

        public void EmotionEvent(PlayerEmotions emotion, object obj)
        {
            // Stored in a static so that LastEmotion and the jump-on choices see the latest
            // emotion from any instance.
            currentEmotion = emotion;
        }
}
