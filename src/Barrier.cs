/*
 * A pooled obstacle that rests upright and frozen until something hits it. On a hit it may spin
 * about Z and plays its sound, and it counts as dead while tipped past 45 degrees or after a
 * player hit. Initialize caches layers, components and the shared sound index on first use. On
 * every activation it clears the flags, snaps y to a fixed ground height and freezes the body.
 * Each frame, Update turns the body's tilt into live or dead. BarrierCollision sets
 * collisionWithPlayer before calling Die, so a player hit keeps it dead.
 */
using UnityEngine;

public class Barrier : PlayObject
{
    #region variables
    private const string SOUNDS_BARRIER = "Objects/Barrier";
    private const float SHADOW_TIME = 0.4f;
    private const float BARRIER_GROUND_Y = 2.495491f;
    private const RigidbodyConstraints NOT_RATATIONABLE = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    private const RigidbodyConstraints RATATIONABLE = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
    [SerializeField]
    private GameObject bottom;
    #endregion
    #region publicMethods
    public string type = string.Empty;
    public override string GetKeyName()
    {
        // Only full scale uses the typed key: with type "" and scale (1,1,1) this gives
        // "_obstacles/Barrier", and any other scale gives the micro key whatever type holds.
        return transform.localScale == Vector3.one ? "_obstacles/Barrier" + type : "_obstacles/Barrier_micro";
    }

    private bool dead = false;
    public bool collisionWithPlayer = false;

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            layer_barrier = LayerMask.NameToLayer("_obstacles/Barrier");
            layer_casper = LayerMask.NameToLayer("Casper");
            layer_dead_barrier = LayerMask.NameToLayer("DeadBarrier");
            self = PlayTransform;
            body = rigidbody;
            this.source = GetComponent<AudioSource>();
            if (this.source == null)
            {
                this.source = this.gameObject.AddComponent<AudioSource>();
            }
            soundPlayer = SoundsPlayer.Instance;
            // -2 marks the index as not yet looked up; being static, the first barrier to
            // initialize stores it for every later instance.
            if (soundBarriedIndex == -2)
            {
                soundBarriedIndex = soundPlayer.GetFoldexIndex(SOUNDS_BARRIER);
            }
        }

        SetLayer(layer_barrier);
        bottom.layer = layer_casper;
        // These flags outlive pooling, so each activation starts alive, with no dust splash spent
        // and no player hit recorded.
        dead = dust = collisionWithPlayer = false;
        Vector3 pos = self.position;
        pos.y = BARRIER_GROUND_Y;
        self.position = pos;
        body.velocity = Vector3.zero;
        body.constraints = NOT_RATATIONABLE;
        // Sleeping keeps the resting barrier out of the simulation until a collision wakes it.
        body.Sleep();
    }

    public override void Deactivate()
    {
        body.velocity = Vector3.zero;
    }

    public bool IsDead()
    {
        return dead;
    }

    public void FirstCollision()
    {
        body.constraints = RATATIONABLE;
        // Negative Z spin tips it forward: an untyped barrier turns at -10 rad/s, a typed one at
        // -5.
        body.angularVelocity = new Vector3(0f, 0f, type == string.Empty ? -10f : -5f);
        this.source.volume = 1f;
        // Repeated hits while the clip is still playing do not restart it.
        if (!this.source.isPlaying)
        {
            soundPlayer.PlayFolder(this.source, soundBarriedIndex, QueueType.NotEnqueueForce);
        }
    }

    public void Die(bool collisionUpdate = true)
    {
        dead = true;
        SetLayer(layer_dead_barrier);
        bottom.layer = layer_casper;
        
        // Restarts the timer that Update advances while the barrier is dead.
        shadowTime = 0f;

        // Update calls Die(false) every frame a barrier stays tipped, so only real hits give the
        // extra spin and sound.
        if (collisionUpdate)
            FirstCollision();
    }
    #endregion

    #region privateFields
    Transform self;
    Rigidbody body;
    static int soundBarriedIndex = -2;
    AudioSource source;
    float shadowTime = 0f;
    bool dust = false;
    int layer_barrier,
        layer_casper,
        layer_dead_barrier;
    SoundsPlayer soundPlayer;
    #endregion

    #region Update
    public override void KillPlayObject()
    {
        base.KillPlayObject();
        Die(true);
    }

    public void Update()
    {
        if (dead)
        {
            float angle = Quaternion2DHelper.DegreesFromRotation(body.rotation);
            shadowTime += Time.deltaTime;
            // dust is cleared only in Initialize, so a barrier spawns at most one splash per
            // activation, at the first dead frame whose angle is inside 180–275.
            if (!dust && (angle > 180f && angle < 275f))
            {
                dust = true;
                EffectManager.Instance.SpawDustSplash(self.position, 0.019f, null, true);
            }
        }
            
        
        if (!collisionWithPlayer)
        {
            float angle = Quaternion2DHelper.DegreesFromRotation(body.rotation);
            // Folds the angle into a deviation from upright of 0–180: for example 300 becomes 60,
            // which is past 45, so the barrier dies.
            angle = angle > 180 ? 360 - angle : angle;
            if (angle > 45)
            {
                Die(false);
            }
            else
            {
                // A barrier that rights itself (say 350, folded to 10) comes back to life and to
                // the live layer, as long as the player never hit it.
                dead = false;
                SetLayer(layer_barrier);
            }
            bottom.layer = layer_casper;
            
        }
        else if (!dead)
        {
            // After a player hit it is kept dead without spinning it again.
            Die(false);
        }
    }
    #endregion
}
