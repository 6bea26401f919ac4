/*
 * The main-menu Play button, animated through a ModelSheme. After an idle delay, a slow pulse
 * animation plays unless a tap or click has locked it. The end of an "out" cycle unlocks it again.
 * Click unregisters the button, plays "click" and makes sure PushNotifications has a player ID.
 * When the click cycle finishes, AnimCycleEvent opens the survival level, after the first comic on
 * the first run, and hides the main-menu background.
 */
using UnityEngine;

public class MainMenuPlayButton : BoxButton, IAnimEventListener
{
    private const string ANIM_NAME_IDLE = "idle";
    private const string ANIM_NAME_TAP = "tap";
    private const string ANIM_NAME_CLICK = "click";
    private const string ANIM_NAME_OUT = "out";
    private const string ANIM_NAME_PULSE = "pulse";

    [SerializeField]
    private ModelSheme button;

    /// <summary>
    /// The delay in seconds before pulsing starts, counted down in Update; Show resets it to 6.
    /// </summary>
    private float pulseDelay = 5f;

    private bool lockPulse;

    private void Awake()
    {
        // Only the click and out cycles are subscribed, so those are the only names AnimCycleEvent
        // handles.
        button.AddCycleEvent(ANIM_NAME_CLICK, this);
        button.AddCycleEvent(ANIM_NAME_OUT, this);
    }

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);
        lockPulse = false;
        pulseDelay = 6f;
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

    public override void Down()
    {
        button.SetCurAnimSpeed(1f);
        button.Play(ANIM_NAME_TAP);
        lockPulse = true;
    }

    public override void Click()
    {
        // The button is unregistered first, so it gets no further touches while the click
        // animation plays.
        Hide();

        button.SetCurAnimSpeed(1f);
        button.Play(ANIM_NAME_CLICK);
        lockPulse = true;

        if (string.IsNullOrEmpty(PushNotifications.PlayerID))
        {
            PushNotifications.PlayerID = PushNotifications.GetUniqueID();
        }
    }

    public override void Out()
    {
        button.SetCurAnimSpeed(1f);
        button.Play(ANIM_NAME_OUT);
    }

    private void Update()
    {
        // While the delay runs, Update only counts it down. Once it reaches zero or below it stays
        // there until Show, so Play(pulse) is called on every frame while pulsing is unlocked.
        if (pulseDelay > 0f)
        {
            pulseDelay -= Time.deltaTime;
            return;
        }

        if (!lockPulse)
        {
            button.Play(ANIM_NAME_PULSE);
            // The pulse runs at 0.15 speed; Down, Click and Out set the speed back to 1 before
            // their own animations.
            button.SetCurAnimSpeed(0.15f);
        }
    }

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        switch (animName)
        {
            case ANIM_NAME_OUT:
                lockPulse = false;
                break;
            case ANIM_NAME_CLICK:
                MainMenuStats.LastLevelPack = 0;
                // MainComics is static and set before the comic plays, so the comic is shown once;
                // after it, the level opens through the callback.
                if (!MainMenuStats.MainComics)
                {
                    MainMenuStats.MainComics = true;
                    Comics.Instance.ShowTextureWithDelegate(0, 
                        () => LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0));
                }
                else
                {
                    LevelLoader.Instance.OpenLevel(Constants.LevelPack.SURVIVAL, 0);
                }
                
                // The background is hidden in both branches, after the level load has been
                // requested.
                MainMenuBackground.GetInstance().OnHide();
                break;
        }
    }
}
