/*
 * Turns game events into objective progress. At level start it subscribes to Germes events and,
 * when a battle instance exists, to battle events. At the end of a survival level it credits one
 * distance objective when the run lands just above 300, 1000, 2000 or 3000. Battle Ready and Win
 * events advance group objectives. Start registers it with MainThread, which delivers the level
 * callbacks.
 */
using UnityEngine;

public class ObjectiveListener : MonoBehaviour, IMainThread, IBattleGermesListener, IGermesListener
{
    public void LevelStart()
    {
        Cmp_GermesControl.AddListener(this);
        if (Cmp_BattleGermesGame.Instance != null)
        {
            Cmp_BattleGermesGame.Instance.AddListener(this);
        }
    }

    public void LevelEnd()
    {
        if (!LevelController.IsSurvival)
        {
            return;
        }

        // The cast truncates, so a run of 300.9 becomes 300 and earns nothing.
        int run = (int)GameInfo.GetInstance().GetRun();
        // The windows are open at both ends: 350 credits d_1, while 300, 400 and 450 credit
        // nothing.
        if (run > 300 && run < 400)
        {
            ObjectiveController.Instance.ChangeProgressByName("d_1", 1f, true);
        }
        else if (run > 1000 && run < 1100)
        {
            ObjectiveController.Instance.ChangeProgressByName("d_2", 1f, true);
        }
        else if (run > 2000 && run < 2100)
        {
            ObjectiveController.Instance.ChangeProgressByName("d_3", 1f, true);
        }
        else if (run > 3000 && run < 3100)
        {
            ObjectiveController.Instance.ChangeProgressByName("d_4", 1f, true);
        }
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
    #region BattleGermesInterface

    public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
    {
        switch (battleEvent)
        {
            case Cmp_BattleGermesGame.BattleEvent.Ready:
                {
                    ObjectiveController.Instance.ChangeProgressByGroup("HermesCatch", 1f, false);
                    break;
                }

            case Cmp_BattleGermesGame.BattleEvent.Win:
                {
                    // Win with Persey still at maximum health also counts toward the no-damage
                    // group, on top of the ordinary win below.
                    if (Cmp_BattleGermesGame.Instance.PerseyHealthCurrent == Cmp_BattleGermesGame.Instance.PerseyHealthMax)
                    {
                        ObjectiveController.Instance.ChangeProgressByGroup("WinHermesNoDamage", 1f, false);
                    }

                    ObjectiveController.Instance.ChangeProgressByGroup("WinHermes", 1f, false);
                    break;
                }
        }
    }
    #endregion
    public void GermesEvent(GermesState germesState, object obj)
    {
    }

    private void Start()
    {
        MainThread.GetInstance().AddListener(this);
    }
}
