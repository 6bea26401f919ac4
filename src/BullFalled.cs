/*
 * Slides a fallen bull sideways with speed that decays each frame, and leaves dust behind it.
 * Initialize caches shared objects on the first pass and plays the landing sound on later passes.
 * It then spawns a dust splash and resets startSpeed to 1, so SetSpeed must be called after
 * Initialize. Update slows the bull, drops a dust cloud every DUST_PERIOD seconds and keeps the
 * splash under the body.
 */
using UnityEngine;

public class BullFalled : PlayObject
{
    const string SOUNDS_BULL_LAND = "Objects/Bull/Landing";
    const float DUST_PERIOD = 0.1f;
    const float DRAG = 0.98f;
    float speed;
    float startSpeed;
    float inverseStartSpeed;
    float time;

    Transform selfTransform;
    Transform[] dust;
    AudioSource source;

    static int layerShadow;

    SoundsPlayer soundsPlayer;
    /// <summary>
    /// -2 marks the folder index as not yet looked up, so the lookup runs only once for all
    /// instances.
    /// </summary>
    static int soundBullLand = -2;

    PlayObjectStorage storage;

    public override string GetKeyName()
    {
        return "_other/BullFalled";
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            layerShadow = LayerMask.NameToLayer("Shadow");
            selfTransform = PlayTransform;
            soundsPlayer = SoundsPlayer.Instance;
            if (soundBullLand == -2)
            {
                soundBullLand = soundsPlayer.GetFoldexIndex(SOUNDS_BULL_LAND);
            }

            if ((source = GetComponent<AudioSource>()) == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }

            storage = PlayObjectStorage.GetInstance();
        }
        else
        {
            // This runs only when the object is reused, so the first spawn plays no landing sound.
            soundsPlayer.PlayFolder(source, soundBullLand, QueueType.NotEnqueueForce);
        }

        SetLayer(layerShadow);

        startSpeed = 1f;
        inverseStartSpeed = 1f / startSpeed;

        Vector3 p = selfTransform.position;
        p.x = p.x + 0.5f;
        p.y = p.y - 0.75f;
        dust = EffectManager.Instance.SpawDustSplash(p, 0.018f, null, true);
        time = DUST_PERIOD;
    }

    public void SetSpeed(float speed) 
    {
        this.speed = speed;
        startSpeed = speed;
        inverseStartSpeed = 1f / startSpeed;
    }

    public void Hide()
    {
        storage.DeactivatePlayObject(this);
    }

    void Update()
    {
        // Drag is applied per frame, not per second: a speed of 10 becomes 9.8 after one frame.
        speed = DRAG * speed;
        selfTransform.position += new Vector3(speed * Time.deltaTime, 0f, 0f);

        if ((time += Time.deltaTime) >= DUST_PERIOD)
        {
            time = 0f;
            // p is 1.5 at full speed and shrinks with it. At half speed p is 0.75, which gives a
            // cloud scale of 0.0045 and a y offset of -1.4625.
            float p = speed * inverseStartSpeed * 1.5f;
            Vector3 pos = selfTransform.position;
            pos.y = pos.y - 1.4f - 0.25f * (1f - p);
            pos.x = pos.x - 0.5f;
            Transform cloud = EffectManager.Instance.SpawDustCloud(pos, 0.006f * p, null);
            // z is set only after the spawn call, so the cloud is then moved to z 11.
            pos.z = 11f;
            if (cloud != null)
            {
                cloud.transform.position = pos;
                cloud.transform.rotation = Quaternion.identity;
            }
        }

        if ((dust != null) && (dust.Length > 1) && (dust[0] != null) && (dust[1] != null))
        {
            Vector3 p = selfTransform.position;
            p.y = p.y - 0.75f;
            p.x = p.x + 0.5f;
            p.z = dust[0].position.z;
            dust[0].position = p;
            p.z = dust[1].position.z;
            dust[1].position = p;
        }
    }
}
