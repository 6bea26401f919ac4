/*
 * Schedules the return of a lost cape in survival levels. MainThread callbacks reset a countdown.
 * While no cape pickup object is active, LateUpdate draws a random wait once the countdown is
 * spent and the cape is lost. It counts the wait down only while the battle game exists and is in
 * its NONE state, and at zero it spawns a pursuing pickup or sends an existing one into pursuit.
 */
using UnityEngine;

public class PlayerCloakController : MonoBehaviour, IMainThread
{
    /// <summary>
    /// Lower bound in seconds of the random wait, and also the floor used when the upper bound
    /// shrinks below it.
    /// </summary>
    [SerializeField]
    private float timeWaitA = 10f;
    /// <summary>
    /// Base upper bound of the wait; it shrinks by the fraction ValueViewCloakSpeedTotal, as in the
    /// example in LateUpdate.
    /// </summary>
    [SerializeField]
    private float timeWaitB = 40f;

    /// <summary>
    /// Seconds left before the pursuit cape is released; at zero or below, a new wait is drawn on
    /// the next frame if the cape is lost.
    /// </summary>
    private float time;
    private Cmp_BonusCloak bonusCloak;
    private bool isSurvival;


    /// <summary>
    /// Registers for the level and player callbacks below and stays disabled until LevelStart turns
    /// it on.
    /// </summary>
    void Awake()
    {
        MainThread.GetInstance().AddListener(this);
        enabled = false;
    }

    void LateUpdate()
    {
        if (!isSurvival) return;

        if (bonusCloak == null || !bonusCloak.gameObject.active)
        {
            if (time <= 0)
            {
                if (PlayerCloakLife.CloakLost)
                {
                    // Example: with timeWaitB 40 and a total of 0.5, max is 20 and the wait is
                    // drawn from 10 to 20; with 0.8, max is 8, below timeWaitA, so both bounds are
                    // 10.
                    float max = timeWaitB - (timeWaitB * PropertiesResolverLevitation.ValueViewCloakSpeedTotal);
                    time = Random.Range(
                        timeWaitA,
                        max < timeWaitA ? timeWaitA : max
                        );
                }
                else
                {
                    // The cape is intact, so any stale pickup is forgotten and the timer stays at
                    // zero; no countdown runs until the cape is lost again.
                    bonusCloak = null;
                }
            }
            else if (Cmp_BattleGermesGame.Instance != null && Cmp_BattleGermesGame.Instance.curState == Cmp_BattleGermesGame.BattleEvent.NONE)
            {
                time -= Time.deltaTime;

                if (time <= 0)
                {
                    if (PlayerCloakLife.CloakLost)
                    {
                        bonusCloak = (Cmp_BonusCloak)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusCloak", Vector3.zero, Quaternion.identity);
                        bonusCloak.SetState(Cmp_BonusCloak.CloakState.PURSUIT);
                    }
                    else
                    {
                        // The cape was regained during the countdown, so nothing is spawned; an
                        // existing pickup, if one is found, is sent into pursuit.
                        bonusCloak = (Cmp_BonusCloak)FindObjectOfType(typeof(Cmp_BonusCloak));

                        if (bonusCloak != null)
                        {
                            bonusCloak.SetState(Cmp_BonusCloak.CloakState.PURSUIT);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Zeroing the timer makes the first frame with a lost cape draw a fresh wait; survival mode is
    /// read once per level.
    /// </summary>
    public void LevelStart()
    {
        time = 0;
        this.enabled = true;
        bonusCloak = null;
        isSurvival = LevelController.IsSurvival;
    }

    /// <summary>
    /// Each of these callbacks zeroes the timer, dropping any pending countdown so a new wait is
    /// drawn later.
    /// </summary>
    public void LevelEnd()
    {
        time = 0;
    }

    public void PlayerDeath()
    {
        time = 0;
    }

    public void PlayerFinish()
    {
        time = 0;
    }

    public void PlayerDeathStart()
    {
        time = 0;
    }
}
