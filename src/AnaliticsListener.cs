/*
 * Gathers per-run gameplay statistics and sends them as analytics events through Keen. LevelStart
 * adds one to a stored games-played count, records the wall-clock start time and resets
 * TimeCounter. RunEnd later reads that start time together with TimeCounter, GameInfo, the active
 * mission slots and the Hermes battle statistics. It sends one "run_end" event, then one
 * "hermes_battle" event for each recorded battle, all tagged with the same run_id. A single lazily
 * created instance carries startTime between the two calls, so LevelStart must run before RunEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnaliticsListener : IMainThread
{
    private Dictionary<string, string> param;

    /// <summary>
    /// Wall-clock time of the last LevelStart call. RunEnd subtracts it from the current time to
    /// split the run into running time and paused time.
    /// </summary>
    private DateTime startTime;

    #region Singlton

    protected static AnaliticsListener instance = null;
    /// <summary>
    /// Creates the shared instance on first access. Because the constructor is protected, other
    /// code reaches this class only through here, so the startTime stored by LevelStart is the one
    /// RunEnd reads.
    /// </summary>
    public static AnaliticsListener Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AnaliticsListener();
            }
            return instance;
        }
    }

    protected AnaliticsListener()
    {

    }
    #endregion Singlton

    #region API
    /// <summary>
    /// Adds one to the stored games_played value, which counts from 0 when absent, so 4 becomes 5.
    /// It then restarts the wall clock and TimeCounter so that RunEnd measures only this run.
    /// </summary>
    public void LevelStart()
    {
        int gamesPlayed = PlayerPrefsWrapper.GetInt("games_played", 0);
        gamesPlayed++;
        PlayerPrefsWrapper.SetInt("games_played", gamesPlayed);

        startTime = DateTime.Now;
        TimeCounter.Instance.Reset();
    }

    /// <summary>
    /// Reports a run that ended in death by calling RunEnd with RunEndType.Death.
    /// </summary>
    public void LevelEnd()
    {
        RunEnd(RunEndType.Death);
    }

    /// <summary>
    /// Builds a single run_end event from the run's counters and sends it. It then checks for a
    /// record to grant achievement progress, and finally sends the per-battle events.
    /// </summary>
    public void RunEnd(RunEndType type)
    {
        int runCoin = GameInfo.GetInstance().GetCoin();
        int missionCoin = 0;

        // Only completed objectives in the active slots add to mission coins. Below, coins_total
        // is this amount plus the coins picked up during the run.
        foreach (Objective obj in ObjectiveController.Instance.Slots)
        {
            if (obj.Comleated)
            {
                missionCoin += obj.Award;
            }
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();

        var userId = "unknown";
        // An empty or "0" Kongregate ID is reported as a guest, so run_id always has a user part.
        userId = String.IsNullOrEmpty(Kongregate.UserID) || Kongregate.UserID == "0" ? "web_guest" : Kongregate.UserID;

        var run_id = string.Empty;
        if (userId != null)
        {
            // run_id joins the user with the current UTC tick count, for example "web_guest_"
            // followed by the ticks. It is reused in every battle event so those events can be
            // matched to this run.
            run_id = userId.ToString() + '_' + DateTime.UtcNow.Ticks;
        }

        dict.Add("run_id", run_id);
        dict.Add("distance_traveled", (int)GameInfo.GetInstance().GetRun());
        OutfitItem helmet = OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null);
        dict.Add("helmet_equipped", helmet != null ? helmet.outfitName : null);

        // Paused time is wall-clock time since LevelStart minus TimeCounter's running time. For
        // example, 90 s of wall time with 80 s running gives 10000 ms paused. Without an earlier
        // LevelStart, startTime keeps its default DateTime value.
        var wallClockSeconds = (DateTime.Now - startTime).TotalSeconds;
        dict.Add("milliseconds_running", TimeCounter.Instance.ElapsedTime * 1000d);
        var pauseTime = (wallClockSeconds - TimeCounter.Instance.ElapsedTime) * 1000d;
        dict.Add("milliseconds_paused", pauseTime);

        dict.Add("distance_on_sheep", (int)GameInfo.GetInstance().SheepMeters);
        dict.Add("distance_on_bull", (int)GameInfo.GetInstance().BullMeters);

        dict.Add("finish_type", type.ToString());

        dict.Add("coins_total", (missionCoin + runCoin));
        dict.Add("coins_missions", missionCoin);
        dict.Add("coins_combo", GameInfo.GetInstance().ComboCoinCount);

        dict.Add("coins_hermes", GameInfo.GetInstance().HermesCoinCount);
        dict.Add("big_coins_collected", GameInfo.GetInstance().MegaCoinCount);
        dict.Add("small_coins_collected", GameInfo.GetInstance().CoinCount);
        dict.Add("max_bounce_chain_length", GameInfo.GetInstance().ComboMax);

        // The mean chain length is the sum divided by the count, so a sum of 12 over 4 chains
        // gives 3. A count of zero reports 0 instead of dividing by zero. The player and sheep
        // means below follow the same rule.
        float comboAverange = GameInfo.GetInstance().ComboCount == 0 ? 0 : (float)GameInfo.GetInstance().ComboSum / GameInfo.GetInstance().ComboCount;
        dict.Add("mean_bounce_chain_length", comboAverange);

        dict.Add("max_bounce_player", GameInfo.GetInstance().ComboMaxPlayer);
        comboAverange = GameInfo.GetInstance().ComboCountPlayer == 0 ? 0 : (float)GameInfo.GetInstance().ComboSumPlayer / GameInfo.GetInstance().ComboCountPlayer;
        dict.Add("mean_bounce_player", comboAverange);

        dict.Add("max_bounce_sheep", GameInfo.GetInstance().ComboMaxSheep);
        comboAverange = GameInfo.GetInstance().ComboCountSheep == 0 ? 0 : (float)GameInfo.GetInstance().ComboSumSheep / GameInfo.GetInstance().ComboCountSheep;
        dict.Add("mean_bounce_sheep", comboAverange);

        dict.Add("number_of_jumps", GameInfo.GetInstance().JumpCount);
        dict.Add("enemies_jumped_on", GameInfo.GetInstance().JumpOnCount);
        dict.Add("number_of_capes_collected", GameInfo.GetInstance().CapeCollectCount);
        dict.Add("number_of_times_missions_viewed", GameInfo.GetInstance().PauseCount);

        dict.Add("sheep_collisions", GameInfo.GetInstance().SheepCollision);
        dict.Add("barrier_collisions", GameInfo.GetInstance().BarrierCollision);
        dict.Add("runner_collisions", GameInfo.GetInstance().RunnerCollision);
        dict.Add("bullman_collisions", GameInfo.GetInstance().BullmanCollision);
        dict.Add("bull_collisions", GameInfo.GetInstance().BullCollision);
        dict.Add("powerlifter_collisions", GameInfo.GetInstance().PowerlifterCollision);
        dict.Add("powerlifterBag_collisions", GameInfo.GetInstance().PowerlifterBagCollision);
        dict.Add("powerlifterStick_collisions", GameInfo.GetInstance().PowerlifterStickCollision);
        dict.Add("sheepBag_collisions", GameInfo.GetInstance().SheepBagCollision);
        dict.Add("ropers_collisions", GameInfo.GetInstance().RopersCollision);
        dict.Add("sheepRope_collisions", GameInfo.GetInstance().SheepRopeCollision);
        dict.Add("sheepFly_collisions", GameInfo.GetInstance().SheepFlyCollision);
        dict.Add("sheepFlyGround_collisions", GameInfo.GetInstance().SheepFlyGroundCollision);
        dict.Add("statue_collisions", GameInfo.GetInstance().StatueCollision);

        // Slots must hold at least MAX_ACTIVE objectives. Keys are numbered from 1, as in
        // active_mission_1_id.
        for (int iter = 0; iter < ObjectiveController.MAX_ACTIVE; iter++)
        {
            dict.Add("active_mission_" + (iter + 1) + "_id", ObjectiveController.Instance.Slots[iter].ID);
            dict.Add("mission_" + (iter + 1) + "_completed", ObjectiveController.Instance.Slots[iter].Comleated);
        }

        dict.Add("milliseconds_in_air", TimeCounter.Instance.AirTime * 1000d);

        dict.Add("milliseconds_with_cape", TimeCounter.Instance.CapeTime * 1000d);
        dict.Add("milliseconds_with_cape_out", TimeCounter.Instance.NoCapeTime * 1000d);

        // A run sets a new record when its distance beats the stored survival progress for level
        // 0. The same comparison below grants RECORDER achievement progress.
        dict.Add("sets_new_record", GameInfo.GetInstance().GetRun() > LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));

        dict.Add("bull_powerup_distance_used", FM2_LevelStartMarket.bull_powerup_distance_used);
        dict.Add("heart_powerup_lives_given", FM2_LevelStartMarket.heart_powerup_lives_given);


        dict.Add("number_of_hermes_battles", Cmp_BattleGermesGame.StatTotalBattleCount);
        dict.Add("number_of_hermes_wins", Cmp_BattleGermesGame.StatTotalWinCount);
        dict.Add("max_hermes_rounds", Cmp_BattleGermesGame.StatMaxSheeps);
        dict.Add("mean_hermes_rounds", Cmp_BattleGermesGame.StatAverageSheeps);

        // times_resurrected is added only when a PlayerRevival instance exists, so the event can
        // lack this key.
        if (PlayerRevival.Instance != null)
        {
            dict.Add("times_resurrected", PlayerRevival.Instance.ResurrectCount);
        }

        Keen.Send("run_end", dict);

        if (GameInfo.GetInstance().GetRun() > LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0))
        {
            AchievementsListener.AddProgress(AchNames.RECORDER, 10d);
        }


        // A null list or null entries send nothing. battle_no is the entry's 1-based position in
        // the list, so if the second entry is null the events are numbered 1 and 3.
        List<Dictionary<string, object>> buttleDict = Cmp_BattleGermesGame.StatBattleInfo;

        if (buttleDict != null)
        {
            for (int iter = 0; iter < buttleDict.Count; ++iter)
            {
                Dictionary<string, object> currDict = buttleDict[iter];
                if (currDict == null)
                {
                    continue;
                }

                var batDict = new Dictionary<string, object>();
                batDict.Add("battle_no", (iter + 1));

                // Each missing stat key is sent as an explicit null, so every battle event carries
                // the same set of fields.
                if (currDict.ContainsKey("winner"))
                {
                    batDict.Add("win", currDict["winner"]);
                }
                else
                {
                    batDict.Add("win", null);
                }

                if (currDict.ContainsKey("taps"))
                {
                    batDict.Add("taps_count", currDict["taps"]);
                }
                else
                {
                    batDict.Add("taps_count", null);
                }

                if (currDict.ContainsKey("staps"))
                {
                    batDict.Add("taps_count_success", currDict["staps"]);
                }
                else
                {
                    batDict.Add("taps_count_success", null);
                }

                if (currDict.ContainsKey("trofyType"))
                {
                    batDict.Add("trophy_type", currDict["trofyType"]);
                }
                else
                {
                    batDict.Add("trophy_type", null);
                }

                if (currDict.ContainsKey("trofy"))
                {
                    batDict.Add("trophy_name", currDict["trofy"]);
                }
                else
                {
                    batDict.Add("trophy_name", null);
                }

                batDict.Add("run_id", run_id);

                Keen.Send("hermes_battle", batDict);
            }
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
    #endregion API

    /// <summary>
    /// Maps a level pack index to its name, so 3 gives "Sheep". Any value outside 0 to 7 returns
    /// "Incorrect".
    /// </summary>
    public static string LevelPackById(int levelPack)
    {
        var curLvl = "Incorrect";
        switch (levelPack)
        {
            case 0:
                {
                    curLvl = "Survival";
                }
                break;
            case 1:
                {
                    curLvl = "Runner";
                }
                break;
            case 2:
                {
                    curLvl = "Barrier";
                }
                break;
            case 3:
                {
                    curLvl = "Sheep";
                }
                break;
            case 4:
                {
                    curLvl = "Powerlifter";
                }
                break;
            case 5:
                {
                    curLvl = "Ropers";
                }
                break;
            case 6:
                {
                    curLvl = "Bullman";
                }
                break;
            case 7:
                {
                    curLvl = "Hermes";
                }
                break;
            default:
                break;
        }

        return curLvl;
    }
}
