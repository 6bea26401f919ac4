/*
 * Plays the powerlifter fall sound as a listener of its PowerLifter. On first initialization it
 * registers, reuses or adds an AudioSource, and resolves the sound folder index into a static that
 * all instances share.
 */
using UnityEngine;

public class Cmp_PowerLifterSounds : ComponentBase, IPowerLifter {
    const string SOUNDS_LIFTER_FALL = "Objects/PowerLifter/Fall";

    static int soundLifterFall = -2;

    AudioSource source;
    SoundsPlayer soundsPlayer;

    public override void Initialize(bool firstInit) {
        if (firstInit) {
            (playObject as PowerLifter).AddListener(this);

            GameObject go = gameObject;
            if ((source = go.GetComponent<AudioSource>()) == null)
                source = go.AddComponent<AudioSource>();

            soundsPlayer = SoundsPlayer.Instance;

            // -2 marks an index that has not been fetched yet, so only the first instance calls
            // GetFoldexIndex.
            if (soundLifterFall == -2)
                soundLifterFall = soundsPlayer.GetFoldexIndex(SOUNDS_LIFTER_FALL);
        }
    }

    public void Die() {
        source.volume = 1.0f;
        soundsPlayer.PlayFolder(source, soundLifterFall, QueueType.NotEnqueueForce);
    }

    public void Stay() {
    }
}
