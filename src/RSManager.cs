/*
 * Drives the result screen shown after a run as a static state machine over curState, which
 * RSTooltip also writes from its Update. Show brings up the leaderboard, sound toggles and the
 * replay, quit, share and tooltip views in the leaderboard state, and Hide tears all of them down.
 * Every state change takes the side button out of BoxButtonListener, and only MissionAnimationEnd
 * puts it back, so toggling is blocked while a transition animation runs. SideButtonClick flips
 * between missions and leaderboard through SwitchState.
 */
using UnityEngine;

public static class RSManager
{
    #region variables

    private const string NEED_SHOW_FREE_COINS = "ndshwfc"; //нужно ли показывать free coins при следующей попытке уровня

    /// <summary>
    /// Shared with RSTooltip, whose Update sets it to ShowMissions on every frame once its
    /// leaderboard delay has run out.
    /// </summary>
    public static ResultScreenState curState; 

    #endregion

    /// <summary>
    /// The static constructor runs on the first use of RSManager. If the buttons' Awake has not run
    /// yet, their instances are null, and copying the pause curve is left to Show.
    /// </summary>
    static RSManager()
    {
        if (RSQuitButton.GetInstance() != null)
        {
            //выставляем ту же кривую, которая есть у паузы
            AnimationCurve curve = InGameResume.GetInstance().Curve;
            RSQuitButton.GetInstance().Curve = curve;
            RSShareButton.GetInstance().Curve = curve;
            RSReplayButton.GetInstance().Curve = curve;
        }
            curState = ResultScreenState.Hide;
    }

    #region static methodsgo

    public static void Show()
    {
        // Compares curve references. When they differ, for example because the static constructor
        // skipped the copy, all three buttons take the pause menu's curve so their slide-in
        // matches it.
        if (RSQuitButton.GetInstance().Curve != InGameResume.GetInstance().Curve)
        {
            //выставляем ту же кривую, которая есть у паузы
            AnimationCurve curve = InGameResume.GetInstance().Curve;
            RSShareButton.GetInstance().Curve = curve;
            RSReplayButton.GetInstance().Curve = curve;
            RSQuitButton.GetInstance().Curve = curve;            
        }

        GameOverLeaderboard.GetInstance().Show();

        InGameMusic.GetInstance().Show();
        InGameSound.GetInstance().Show();

        RSReplayButton.GetInstance().Show();
        RSQuitButton.GetInstance().Show();

        RSShareButton.GetInstance().Show();

        RSTooltip.Instance.Show();

        curState = ResultScreenState.ShowLeaderBoard;
        DeactivateSideButton();
    }

    public static void Hide()
    {
        // Avatar positions are saved only when the screen was actually up, and this has to happen
        // before curState is reset below.
        if (curState != ResultScreenState.Hide)
        {
            RSAvatarsManager.Instance.SaveCurrentPos();
        }

        curState = ResultScreenState.Hide;

        GameOverLeaderboard.GetInstance().Hide();

        InGameMusic.GetInstance().Hide();
        InGameSound.GetInstance().Hide();

        RSMissionIconManager.Instance.HideAll();

        RSTooltip.Instance.ForceHide();

        RSReplayButton.GetInstance().Hide();

        RSQuitButton.GetInstance().Hide();

        RSAvatarsManager.Instance.Hide();

        RSShareButton.GetInstance().Hide();

        DeactivateSideButton();
    }

    public static void SwitchState(ResultScreenState state)
    {
        // Removed up front so the side button cannot fire again in the middle of a transition.
        DeactivateSideButton();

        switch (state)
        { 
            case ResultScreenState.ShowMissions: 
                RSTooltip.Instance.Show(); 
                break; 
            case ResultScreenState.ShowLeaderBoard:
                RSTooltip.Instance.HideAndShowLeaderboard();
                RSAvatarsManager.Instance.Hide();
                break; 
            case ResultScreenState.Hide:
                Hide();
                break;
        }

        // Set last, so in the Hide case curState also ends up as Hide after Hide() has run.
        curState = state;
    }

    public static void MissionAnimationEnd(bool showed)
    {
        ActivateSideButton();

        if (showed)
        {
            curState = ResultScreenState.ShowMissions;
            RSAvatarsManager.Instance.Show();
        }                   
        else curState = ResultScreenState.ShowLeaderBoard;
    }    

    public static void SideButtonClick()
    {
        DeactivateSideButton();

        // Starting from Hide means a click while the screen is hidden changes nothing and leaves
        // the side button removed. Example: from ShowLeaderBoard the click calls
        // SwitchState(ShowMissions).
        ResultScreenState newState = ResultScreenState.Hide;

        switch (curState)
        { 
            case ResultScreenState.ShowLeaderBoard: newState = ResultScreenState.ShowMissions; break; 
            case ResultScreenState.ShowMissions: newState = ResultScreenState.ShowLeaderBoard; break; 
        }

        if (newState != ResultScreenState.Hide) SwitchState(newState);
    }

    private static void ActivateSideButton()
    {
        BoxButtonListener.GetInstance().AddButton(RSSideButton.Instance, 1);
    }

    private static void DeactivateSideButton()
    {
        BoxButtonListener.GetInstance().RemoveButton(RSSideButton.Instance);
    }

    #endregion
}
