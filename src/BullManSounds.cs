/*
 * Plays the bull man's sounds as an IBullMan listener: the fall folder on Die and the bull man
 * folder on MakeAngry, both through one shared audio source. Both folder indices are looked up
 * once per class; only the first index is checked.
 */
using UnityEngine;

public class BullManSounds : ComponentBase, IBullMan
{
    const string SOUNDS_BULMAN = "Objects/Bull/Bullman";
    const string SOUNDS_BULMAN_FALL = "Objects/Bull/Bullman/Fall";

    SoundsPlayer soundsPlayer;
    BullMan bullMan;
    AudioSource source;

    static int soundBullman = -2;
    static int soundsBullmanFall = -2;

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            soundsPlayer = SoundsPlayer.Instance;
            bullMan = playObject as BullMan;
            if (soundBullman == -2)
            {
                soundBullman = soundsPlayer.GetFoldexIndex(SOUNDS_BULMAN);
                soundsBullmanFall = soundsPlayer.GetFoldexIndex(SOUNDS_BULMAN_FALL);
            }
            source = ObjectsSourcesStorage.Instance.AudioSourceBullMan;
        }

        // This is added again on every activation because BullMan.Initialize clears its listener
        // list.
        bullMan.AddListener(this);
    }

    public void Die()
    {
        soundsPlayer.PlayFolder(source, soundsBullmanFall, QueueType.NotEnqueueForce);
    }

    public void MakeAngry()
    {
        soundsPlayer.PlayFolder(source, soundBullman, QueueType.NotEnqueueForce);
    }
}
