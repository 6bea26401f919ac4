/*
 * Models a bull man obstacle that can die once or be made angry, and forwards both events to its
 * IBullMan listeners. Initialize clears the listener list on every activation, so components must
 * register again each time, as BullManSounds and BullManVisual do. MakeAngry also marks the bull
 * man dead. Through a static timestamp it spawns at most one BullTimer every four seconds, across
 * all instances.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BullMan : PlayObject
{
    const float BULL_TIME_DELAY = 4f;
    [SerializeField]
    float splitLine  = 0.5f;
    bool dead;

    PlayObjectStorage storage;

    Transform self;
    Transform camTransform;
    Rigidbody body;

    int layer_bullMan;
    int layer_default;

    float timerY;

    float capsuleCenterY;
    float capsuleHeightHalf;

    Camera cam;
    Vector3 timerScreenPoint;

    List<IBullMan> listeners = new List<IBullMan>();

    /// <summary>
    /// Because this starts at minus the delay, the first MakeAngry spawns a timer as soon as
    /// Time.time is above zero.
    /// </summary>
    static float lastBullTime = -BULL_TIME_DELAY;

    public override string GetKeyName()
    {
        return "_obstacles/BullMan";
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            layer_bullMan = LayerMask.NameToLayer("_obstacles/BullMan");
            layer_default = LayerMask.NameToLayer("Default");
            body = rigidbody;
            self = PlayTransform;
            timerY = Ground.GetInstance().GetHeighGround() + 5f;
            cam = UIComponentCamera.GetInstance().camera;
            camTransform = cam.transform;
            timerScreenPoint = new Vector3(16f, 0f, 0f);
            storage = PlayObjectStorage.GetInstance();

            CapsuleCollider colider = collider as CapsuleCollider;
            capsuleCenterY = colider.center.y;
            capsuleHeightHalf = colider.height * 0.5f;
        }

        SetLayer(layer_bullMan);
        
        listeners.Clear();

        body.isKinematic = false;
        dead = false;
    }

    public void AddListener(IBullMan listener) 
    {
        listeners.Add(listener);
    }

    public bool IsDead() 
    {
        return dead;
    }

    void SetDie() 
    {
        dead = true;
        SetLayer(layer_default);
        body.isKinematic = true;
    }

    public void Die()
    {
        // After the first call, or after MakeAngry (which sets the same flag), Die does nothing.
        if (!dead)
        {
            SetDie();
            foreach (IBullMan curListener in listeners)
            {
                curListener.Die();
            }
        }
    }

    public override void KillPlayObject()
    {
        base.KillPlayObject();
        Die();
    }

    public void MakeAngry()
    {
        SetDie();
        if ((Time.time - lastBullTime) > BULL_TIME_DELAY)
        {
            lastBullTime = Time.time;
            Vector3 pos = new Vector3(cam.ScreenToWorldPoint(timerScreenPoint).x, timerY, 0);
            PlayObject timerBull = storage.CreatePlayObjectByName("_other/BullTimer", pos, Quaternion.identity);
            // The timer is parented to the UI camera and starts 16 pixels from the left edge, at
            // ground height plus 5.
            timerBull.PlayTransform.parent = camTransform;
        }

        foreach (IBullMan curListener in listeners)
        {
            curListener.MakeAngry();
        }
    }

    public bool IsUpSide(float y) 
    {
        // With splitLine 0.5, a center y of 1 and a height of 2, the line is 1.5 above the
        // position. That is three quarters up a capsule spanning 0 to 2.
        return y > self.position.y + capsuleCenterY + capsuleHeightHalf * splitLine;
    }
}
