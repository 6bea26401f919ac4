/*
 * Plays the sheep rider's sounds as a listener of PlayerSheepRider and of player head emotion
 * events. Initialize resolves each sound folder index once into statics shared across instances
 * and plays the ride-start line. It also sets the emotion one enum value above
 * PlayerSounds.LastEmotion, unless that is already HYSTERIC. Jump plays a plain jump sound on the
 * ground. In flight it may add an emotion line, gated by a random 10 to 16 second cooldown that
 * Update advances. JumpOnSheepFlyGround sets a flag that swaps the next flying jump sound once.
 */
using System;
using UnityEngine;

public class PlayerSheepRiderSounds : ComponentBase, IPlayerHeadListener, IPlayerSheepRider {
    const string SOUNDS_RIDE_START = "Hero/RiderStart";
    const string SOUNDS_HERO_SHEEP_JUMP = "Hero/Jump";
    const string SOUNDS_JUMP_ON = "Hero/JumpOn";
    const string SOUNDS_JUMP_ON_HAPPY = "Hero/JumpOn/Happy";
    const string SOUNDS_JUMP_ON_HYSTERIC = "Hero/JumpOn/Hysteric";
    const string SOUNDS_JUMP_ON_SCARY = "Hero/JumpOn/Scary";
    const string SOUNDS_JUMP_ON_SUSPICIOUS = "Hero/JumpOn/Suspicios";
    const string SOUNDS_JUMP_ON_HERMES = "Hero/HermesRun";
    const string SOUNDS_JUMP_ON_SHEEPFALLEN = "Hero/JumpOn/Sheep Falled";
    const string SOUNDS_HERO_SHEEP_LAND = "Hero/SheepLanding";
    const string SOUNDS_HERO_SHEEP_FALL = "Hero/FallNoDeath";
    const string SOUNDS_HERO_SHEEP_RUN = "Objects/Sheep/Run";
    const string SOUNDS_JUMPON_RUNNER = "Hero/JumpOn/Runner";
    const string SOUNDS_JUMPON_STICK = "Hero/JumpOn/PowerlifterStick";

    PlayerSheepRider player;

    SoundsPlayer soundsPlayer;

    float replicLastTime;               // time after last jump
    float replicTimeInterval;           // how much time should pass before next replic

    bool needBdun = false;              // play crash sound after jump on the ground

    PlayerEmotions currentEmotion;

    /// <summary>
    /// -2 marks a folder index that has not been fetched yet. The first Initialize fills each one,
    /// and later instances reuse it.
    /// </summary>
    static int soundRideStart = -2;
    static int soundHeroSheepJump = -2;
    static int soundJumpOn = -2;
    static int soundJumpOnHappy = -2;
    static int soundJumpOnHysteric = -2;
    static int soundJumpOnScary = -2;
    static int soundJumpOnSuspicios = -2;
    static int soundJumpOnHermes = -2;
    static int soundJumpOnSheepFallen = -2;
    static int soundHeroSheepLand = -2;
    static int soundHeroSheepRun = -2;
    static int soundsHeroSheepFall = -2;
    static int soundRunner = -2;
    static int soundStick = -2;

    public override void Initialize(bool firstInit = false) {
        if (firstInit) {
            player = playObject.GetComponent<PlayerSheepRider>();
            player.AddListener(this);
        }

        soundsPlayer = SoundsPlayer.Instance;

        if (soundRideStart == -2)
            soundRideStart = soundsPlayer.GetFoldexIndex(SOUNDS_RIDE_START);

        if (soundHeroSheepJump == -2)
            soundHeroSheepJump = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_JUMP);

        if (soundJumpOn == -2)
            soundJumpOn = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON);

        if (soundJumpOnHappy == -2)
            soundJumpOnHappy = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HAPPY);

        if (soundJumpOnHysteric == -2)
            soundJumpOnHysteric = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HYSTERIC);

        if (soundJumpOnScary == -2)
            soundJumpOnScary = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SCARY);

        if (soundJumpOnSuspicios == -2)
            soundJumpOnSuspicios = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SUSPICIOUS);

        if (soundHeroSheepLand == -2)
            soundHeroSheepLand = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_LAND);

        if (soundHeroSheepRun == -2)
            soundHeroSheepRun = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_RUN);

        if (soundsHeroSheepFall == -2)
            soundsHeroSheepFall = soundsPlayer.GetFoldexIndex(SOUNDS_HERO_SHEEP_FALL);

        if (soundJumpOnHermes == -2)
            soundJumpOnHermes = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_HERMES);

        if (soundJumpOnSheepFallen == -2)
            soundJumpOnSheepFallen = soundsPlayer.GetFoldexIndex(SOUNDS_JUMP_ON_SHEEPFALLEN);

        if (soundRunner == -2)
            soundRunner = soundsPlayer.GetFoldexIndex(SOUNDS_JUMPON_RUNNER);

        if (soundStick == -2)
            soundStick = soundsPlayer.GetFoldexIndex(SOUNDS_JUMPON_STICK);

        // The ride-start line plays on every Initialize, not only the first.
        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, soundRideStart, QueueType.NotEnqueue);

        // Starts one enum value above the last recorded emotion. HYSTERIC is kept as it is. The
        // default case in Jump logs any value that is not handled.
        currentEmotion = PlayerSounds.LastEmotion;
        if (currentEmotion != PlayerEmotions.HYSTERIC)
            currentEmotion = currentEmotion + 1;
    }

    /// <summary>
    /// Clears both step queues, then loops the run sound on the left step source only.
    /// </summary>
    public void Run() {
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepRight, true);
        soundsPlayer.AddLoopQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, SOUNDS_HERO_SHEEP_RUN);
    }

    // player sheep rider
    public void Jump() {
        if (!player.IsFly())
            soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, soundHeroSheepJump, QueueType.NotEnqueueForce);
        else {
            int sound = -1;     // play replic
            // Both timers start at 0, so the first flying jump passes the check at once. The timer
            // then resets and a new 10 to 16 second interval is drawn.
            if (replicLastTime >= replicTimeInterval) {
                replicLastTime = 0;
                replicTimeInterval = UnityEngine.Random.Range(10.0f, 16.0f);

                // During GermesState.CatchFly no line plays, but the cooldown has already
                // restarted.
                if (Cmp_GermesControl.State == GermesState.CatchFly) {
                    sound = -1;
                } else {
                    switch (currentEmotion) {
                    case PlayerEmotions.HAPPY:
                        sound = soundJumpOnHappy;
                        break;
                    case PlayerEmotions.SUSPICIOUS:
                        sound = soundJumpOnSuspicios;
                        break;
                    case PlayerEmotions.SCARY:
                        // The integer Random.Range(0, 2) returns 0 or 1, so each of the two lines
                        // has a 50% chance.
                        sound = UnityEngine.Random.Range(0, 2) == 0 ? soundJumpOnSuspicios : soundJumpOnScary;
                        break;
                    case PlayerEmotions.HYSTERIC:
                        sound = UnityEngine.Random.Range(0, 2) == 0 ? soundJumpOnScary : soundJumpOnHysteric;
                        break;
                    default:
                        Debug.Log("Incorrect emotion");
                        break;
                    }
                }
                if (sound != -1)
                    soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, sound, QueueType.NotEnqueue);
            } else if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.3f) {
                sound = soundJumpOn;
                soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, sound, QueueType.NotEnqueue);
            }
            // needBdun selects the fallen-sheep sound for exactly one jump and is then cleared.
            // The jump source volume is set to 0.7 after the call.
            soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, needBdun ? soundJumpOnSheepFallen : soundHeroSheepJump, QueueType.NotEnqueueForce);
            PlayerSourcesStorage.Instance.AudioSourceJump.volume = 0.7f;
            if (needBdun)
                needBdun = false;
        }
        // The step queue is cleared on every jump, whether on the ground or in flight.
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
    }

    public void Die() {
    }

    /// <summary>
    /// sound stays -2 for every tag except Runner and PowerLifterStick, and then nothing plays.
    /// </summary>
    public void CollisionWith(string tag, bool isJumpDown) {
        int sound = -2;

        switch (tag) {
            case "Runner":
            sound = soundRunner;
            break;
            case "PowerLifterStick":
            sound = soundStick;
            break;
        }

        if (sound != -2) {
            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceEffect, sound, QueueType.NotEnqueueForce);
            PlayerSourcesStorage.Instance.AudioSourceEffect.volume = 1.0f;
        }
    }

    /// <summary>
    /// Landing plays the land sound and restarts the run loop on the left step source, which Jump
    /// and ChangeToPlayer clear.
    /// </summary>
    public void LandGround() {
        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceLand, soundHeroSheepLand, QueueType.NotEnqueueForce);
        soundsPlayer.AddLoopQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, SOUNDS_HERO_SHEEP_RUN);
    }

    /// <summary>
    /// Unseating stops the run loop and plays the fall line on the Say source.
    /// </summary>
    public void ChangeToPlayer() {
        soundsPlayer.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceStepLeft, true);
        soundsPlayer.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, soundsHeroSheepFall, QueueType.NotEnqueueForce);
    }

    public void JumpOnSheepFlyGround() {
        needBdun = true;
    }

    /// <summary>
    /// Erases the replic queue only while that source is actually playing.
    /// </summary>
    public void StopReplic() {
        if (PlayerSourcesStorage.Instance.AudioSourceReplic.isPlaying)
            SoundsPlayer.Instance.EraseQueue(PlayerSourcesStorage.Instance.AudioSourceReplic, true);
    }

    /// <summary>
    /// Advances the line cooldown by the frame time, in seconds.
    /// </summary>
    void Update() {
        replicLastTime += Time.deltaTime;
    }

    #region IPlayerHeadListener
    /// <summary>
    /// Player emotion has changing event
    /// </summary>
    /// <param name="emotion">Type of emotion that just happen.</param>
    public void EmotionEvent(PlayerEmotions emotion, object obj) {
        // The stored emotion picks the line for the next flying jump whose cooldown has passed.
        currentEmotion = emotion;
    }
    #endregion
}
