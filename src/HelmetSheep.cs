/*
 * Helmet perk that turns the player into a sheep rider at the start of each level. LevelStart,
 * which comes through MainThread, and the static NeedSheep both set a shared request flag. On the
 * next physics step of an activated instance, if the current player is a plain Player, it calls
 * ChangeToSheepRider at the player's position and collider bottom and clears the request. While
 * the player is of another kind, the request waits. Destruction unregisters from MainThread and
 * drops the request.
 */
using UnityEngine;


public class HelmetSheep : HelmetBase, IMainThread
{
    [SerializeField]
    private string[] description;

    private static bool makeSheep = false;

    public override string[] GetDescription()
    {
        return description;
    }

    public static void NeedSheep()
    {
        makeSheep = true;
    }

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {
            if (MainThread.GetInstance() != null)
            {
                MainThread.GetInstance().AddListener(this);
            }
        }
    }

    void OnDestroy()
    {
        if (MainThread.GetInstance() != null)
        {
            MainThread.GetInstance().RemoveListener(this);
        }
        makeSheep = false;
    }

    void FixedUpdate()
    {
        if (this.isHelmetActivated)
        {
            // Without a MainThread instance the change is held back, and the request stays set.
            if (MainThread.GetInstance() != null)
            {
                if (makeSheep)
                {
                    if (GameInfo.GetInstance().Player is Player)
                    {
                        (GameInfo.GetInstance().Player as Player).ChangeToSheepRider(GameInfo.GetInstance().Player.transform.position, (GameInfo.GetInstance().Player as Player).GetColliderBottom());
                        makeSheep = false;
                    }
                }
            }
        }
    }

    public void LevelStart()
    {
        makeSheep = true;
    }

    public void LevelEnd()
    {
    }

    public void PlayerDeath()
    {
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
    }
}
