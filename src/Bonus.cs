/*
 * Abstract base for pickups collected by touching a child collider. Initialize resets the state,
 * makes sure an AudioSource and a Cmp_BonusCollision exist, and registers the instance in a static
 * list shared by all bonuses. Collecting moves it from NotActivated to Activated and starts its
 * timer. OnUpdate switches it to FlyOut after activeTime when useTime is set, returns it to
 * storage once far behind the camera or in the Destroy state, and forwards each frame to the
 * IBonus listeners. ForceDeactivate sends every registered bonus to FlyOut, optionally sparing the
 * shield.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Bonus : PlayObject
{
    [SerializeField]
    protected float activeTime = 8f;
    [SerializeField]
    protected bool useTime = true;
    [SerializeField]
    GameObject uiIcon;

    public const string BONUS_REPLIC = "Hero/BonusTake";

    protected float collectedTime;
    protected float timeBeforeDeavtivateAnimation;
    private bool canCollect = true;
    public bool CanCollect
    {
        get
        {
            return canCollect;
        }
        set
        {
            canCollect = value;
        }
    }

    public float TimeBeforeDeavtivateAnimation
    {
        get{return timeBeforeDeavtivateAnimation;}
    }

    public bool TimeIsOut
    {
        // Collected at 10 s with activeTime 8, it times out from 18 s; with useTime false it never
        // does.
        get{return useTime ? Time.time - collectedTime >= activeTime : false;}
    }

    protected States state;
    public States State
    {
        get 
        {
            return state;
        }
    }

    protected List<IBonus> listeners;
    /// <summary>
    /// Shared by all bonuses; an entry is removed only when its object is destroyed.
    /// </summary>
    protected static List<Bonus> bonuses;

    public static void ForceDeactivate(bool shield = false)
    {
        if (bonuses != null)
        {
            foreach (Bonus bonus in bonuses)
            {
                // The shield is skipped only when shield is true, matched by its key name.
                if (bonus.GetKeyName() == "_obstacles/bonusShield" && shield)
                {
                    continue;
                }
                bonus.OnDeactivate();
            }
        }
    }

    public override void Initialize(bool firstInit = false)
    {
        canCollect = true;
        // A fresh list on each activation drops listeners added during a previous use.
        listeners = new List<IBonus>();
        state = States.NotActivated;
        if (bonuses == null)
        {
            bonuses = new List<Bonus>();
        }
        source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        // The bonus needs at least one child; GetChild(0) throws without one. The collision
        // component there is pointed back at this bonus.
        Transform tr = PlayTransform.GetChild(0);
        Cmp_BonusCollision coll = tr.GetComponent<Cmp_BonusCollision>();
        if (coll == null)
        {
            coll = tr.gameObject.AddComponent<Cmp_BonusCollision>();
        }
        coll.Parent = this;
        // Contains keeps a pooled bonus from being registered twice across activations.
        if (!bonuses.Contains(this))
        {
            bonuses.Add(this);
        }
    }

    public void AddListener(IBonus listener)
    {
        listeners.Add(listener);
    }

    public void OnCollected()
    {
        ActivateBonus();
    }


    protected AudioSource source;

    public virtual void DestroyThis()
    {
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }

    protected virtual void ActivateBonus()
    {
        // Collecting again while active neither restarts the timer nor notifies listeners twice.
        if (state == States.Activated)
        {
            return;
        }

        state = States.Activated;
        collectedTime = Time.time;
        foreach (IBonus listener in listeners)
        {
            listener.ActivateBonus();
        }
    }

    protected virtual void PlaySound(string soundPath)
    {
        source.volume = 1f;
        SoundsPlayer.Instance.PlayFolder(source, soundPath, QueueType.NotEnqueueForce);
        // The second call plays the hero's pickup line on the shared player source.
        SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, BONUS_REPLIC, QueueType.NotEnqueue);
    }

    protected virtual void OnDeactivate()
    {
        state = States.FlyOut;
        if (listeners != null)
        {
            foreach (IBonus listener in listeners)
            {
                listener.OnDeactivate();
            }
        }
    }

    protected virtual void OnUpdate()
    {
        // A bonus left more than 40 units behind the camera's x goes back to storage.
        if (Camera.mainCamera.transform.position.x - transform.position.x > 40f)
        {
            DestroyThis();
        }

        // Only an Activated bonus times out, so FlyOut is not re-entered every frame afterwards.
        if (TimeIsOut && state == States.Activated)
        {
            OnDeactivate();
        }

        if (state == States.Destroy)
        {
            DestroyThis();
        }

        foreach (IBonus listener in listeners)
        {
            listener.OnUpdate();
        }
    }

    void Update()
    {
        // Time.time is scaled time, so a paused game neither updates nor uses up a bonus's active
        // time.
        if (Time.timeScale != 0.0f)
        {
            OnUpdate();
        }
    }

    protected void Pulse()
    {
        foreach (IBonus listener in listeners)
        {
            listener.Pulse();
        }
    }

    protected void SetNormalScale()
    {
        foreach (IBonus listener in listeners)
        {
            listener.SetNormalScale();
        }
    }

    public enum States
    {
        NotActivated,
        Activated,
        FlyOut,
        Destroy,
    }

    public override void Deactivate()
    {
        OnDeactivate();
    }

    void OnDestroy()
    {
        // OnDeactivate checks listeners for null, so destroying a never-initialized bonus is
        // handled.
        OnDeactivate();
        if (bonuses != null)
        {
            bonuses.Remove(this);
        }
    }

    public GameObject BuildUIIcon()
    {
        // Without uiIcon a copy of the first child is made; otherwise the assigned object itself
        // is changed. All its renderers, inactive ones too, move to the UI layer.
        GameObject go = uiIcon == null ? (GameObject)Instantiate(transform.GetChild(0).gameObject) : uiIcon;
        Renderer[] rs = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0, imax = rs.Length; i < imax; i++)
        {
            rs[i].gameObject.layer = LayerMask.NameToLayer("UI_Components");
        }
        return go;
    }
}
