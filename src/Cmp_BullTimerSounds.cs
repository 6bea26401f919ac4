/*
 * Plays the timer tick folder once each time the bull timer is initialized; the TickTime and Hide
 * listener methods do nothing. The folder index is looked up once per class.
 */
using UnityEngine;

public class Cmp_BullTimerSounds : ComponentBase, IBullTimer
{
    const string SOUNDS_BULL_TIMER_TICK = "Objects/Bull/Timer/Tick";

    AudioSource source;
    BullTimer bullTimer;
    SoundsPlayer soundsPlayer;
    static int soundBullTimerTick = -2;

	public override void Initialize(bool firstInit = false)
    {
        if (firstInit)
        {
            bullTimer = playObject as BullTimer;
            source = ObjectsSourcesStorage.Instance.AudioSourceTimer;
            soundsPlayer = SoundsPlayer.Instance;
            if (soundBullTimerTick == -2)
            {
                soundBullTimerTick = soundsPlayer.GetFoldexIndex(SOUNDS_BULL_TIMER_TICK);
            }
        }

        // This registers again each time because BullTimer.Initialize clears its listener list.
        bullTimer.AddListener(this);
        soundsPlayer.PlayFolder(source, soundBullTimerTick, QueueType.NotEnqueueForce);
    }

    public void TickTime(int seconds) 
    {}

    public void Hide()
    {}
}
