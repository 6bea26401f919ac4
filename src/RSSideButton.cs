/*
 * Side button whose click makes RSManager toggle between missions and leaderboard; pressing and
 * releasing it do nothing.
 */
using UnityEngine;

/// <summary>
/// Боковая кнопка для переключателя Mission/Leaderbord
/// </summary>
public class RSSideButton : BoxButton
{
    private void Awake()
    {
        Instance = this;
    }
    
    public static RSSideButton Instance
    {
        get;
        private set;
    }

    public override void Down() { }

    public override void Click()
    {
        RSManager.SideButtonClick();
    }

    public override void Out() { }
}
