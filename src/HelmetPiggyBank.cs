/*
 * Helmet perk that pays a bonus of percent (10 by default) of the player's current coins once per
 * level, when the player's death starts, and shows the amount as centered title text. It listens
 * to MainThread level and player events, registering on first initialization and unregistering on
 * destroy. The static toAdd flag is re-armed at each LevelStart and allows only one payout per
 * level across all instances.
 */
using UnityEngine;


public class HelmetPiggyBank : HelmetBase, IMainThread
{
    [SerializeField]
    private string[] description;

    [SerializeField]
    private float percent = 10f;

    static bool toAdd = true;

    public override string[] GetDescription()
    {
        return description;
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
    }

    public void LevelStart()
    {
        toAdd = true;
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
        if (!toAdd)
            return;
        // The cast truncates toward zero: 137 coins at 10 percent gives 13.7, so 13 bonus coins.
        // Below 10 coins the bonus is 0 and no text is shown.
        int bonusCoins = (int)(GameInfo.GetInstance().GetCoin() * this.percent / 100f);
        GameInfo.GetInstance().AddCoin(bonusCoins);
        if (bonusCoins > 0)
        {
            TittleManager.Instance.ShowText(
                new TittleInfo[]{
                            new TittleInfo(bonusCoins + " BONUS COINS !", 0f, 2.5f)
                            },
                TittlePos.Center);
        }
        toAdd = false;
    }
}
