/*
 * Plays a sound from the "Helmet" folder when the Helmet reports a ground landing, at most once
 * per half second and 16 times per initialization. The folder index is cached in a static shared
 * by all instances, with -2 marking it not yet looked up. Registration with the Helmet happens
 * only on calls where firstInit is false.
 */
using UnityEngine;

public class Cmp_HelmetSounds : ComponentBase, IHelmet {

    private const string SOUNDS_HELMET = "Helmet";
    private static int helmetSoundIndex = -2;
    
    private AudioSource source;
    int soundsCount;

    float interval = 0.5f;
    float lastPlay = 0.5f;

    public override void Initialize( bool firstInit ) {
        soundsCount = 0;
        if (firstInit)
            return;

        this.gameObject.GetComponent<Helmet>().AddListener(this);
        if (helmetSoundIndex == -2)
        helmetSoundIndex = SoundsManager.Instance.GetFolderIndex(SOUNDS_HELMET);
        // The AudioSource is added once and reused on later initializations.
        if (source == null)
            source = this.gameObject.AddComponent<AudioSource>();
    }

    public void LandGround() {
        if (soundsCount > 15) return;

        // The test is strictly greater, and lastPlay starts equal to interval, so a landing plays
        // only after at least one Update has added time.
        if (lastPlay > interval)
        {
            SoundsPlayer.Instance.PlayFolder(source, helmetSoundIndex, QueueType.NotEnqueueForce);
            lastPlay = 0;
            soundsCount++;
        }
    }

    public void OnStayGround() {

    }

    void Update() {
        lastPlay += Time.deltaTime;
    }
}
