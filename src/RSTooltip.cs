/*
 * Runs the missions tooltip of the result screen: a plate with mission scrolls, header text and
 * sheep sprites. The first Show after ForceHide fills the scrolls, enables every part and slides
 * the panel up from 12 units below. When that slide ends, InterpolationEnd calls
 * HideAndShowLeaderboard, which sets delay so that Update counts down delayBeforeShowLeaderboard,
 * moves the coin results once and keeps RSManager.curState at ShowMissions. End events from the
 * last scroll's interpolator notify RSMissionIconManager or RSManager. ForceHide, also run from
 * Awake, disables everything, stops the interpolators and clears visible, so animation events that
 * arrive later are ignored.
 */
using UnityEngine;

/// <summary>
/// Панель подсказки для новой ResultScreen. 
/// </summary>
public class RSTooltip : MonoBehaviour, IInterpolationListener
{
    #region serialized
        
    /// <summary>
    /// Дело в том, что при первоначальном отображении результат забега
    /// не виден, но в таком случае некоторые данные еще не подгружены,
    /// поэтому на старте подгружаем их и потом прячем объекты с тултипом
    /// но не через Hide, а через ForceHide
    /// </summary>
    [SerializeField]
    private RSCoinResult[] coinsResult = null;
    
    [SerializeField]
    private inGameScroll[] scrolls = null;
    
    [SerializeField]
    private exSprite top = null;
    
    [SerializeField]
    private exSprite bottom = null;
    
    [SerializeField]
    private exSprite middle = null;
    
    [SerializeField]
    private Transform sheeps = null;
    
    [SerializeField]
    private exSpriteFont mainText = null;
    
    [SerializeField]
    private Transform plate = null;
    
    [SerializeField]
    private Transform header = null;

    #endregion

    /// <summary>
    /// Resting positions of the plate and of each scroll. They are captured in Awake and restored
    /// on every first Show.
    /// </summary>
    private Vector3 plateNormalPos;
    private Vector3[] scrollsNormalPos;
    private Interpolator interShow;
    private SheepWingsTooltip[] wings;
    private InGameToolTipHead head;
    private Vector3 normalPos;
    /// <summary>
    /// Reset to 0 by HideAndShowLeaderboard and by AnimateShow.
    /// </summary>
    private float time;
    private bool delay = false; //если true то ждет пока анимации отображения миссий закончатся
    /// <summary>
    /// Set by AnimateShow and cleared by Show and ForceHide.
    /// </summary>
    private bool showDelay = false;
    /// <summary>
    /// Set by the first Show and cleared by ForceHide. While it is false, InterpolationEnd does
    /// nothing and Show takes the full build path.
    /// </summary>
    private bool visible;//флаг для того чтобы не показывать при первоначальном отображении emptysoul riun
    private static RSTooltip instance;

    /// <summary>
    /// Интерполятор для заголовка.
    /// </summary>
    private Interpolator headerInterpolator;

    /// <summary>
    /// Анимация перехода в мисии.
    /// </summary>
    [SerializeField]
    private Interpolator switchToMissionsInterpolator = null;

    /// <summary>
    /// Анимация перехода в лидерборд.
    /// </summary>
    [SerializeField]
    private Interpolator switchToLeaderBoardInterpolator = null;

    public static RSTooltip Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Задержки анимации исчезновения перед появлением таблицы лидеров.
    /// </summary>
    private readonly float[] hideIntervals = new float[] { 0.1f, 0.1f, 0.1f, 0.1f };

    /// <summary>
    /// Задержки анимации появления перед переключением.
    /// </summary>
    private readonly float[] showIntervals = new float[] { 0.2f, 0.2f, 0.2f, 0.2f };

    /// <summary>
    /// Задержка анимации перед появлением таблицы лидеров.
    /// </summary>
    public static float delayBeforeShowLeaderboard = 0f;

    /// <summary>
    /// Интерполяторы анимации. 
    /// </summary>
    private Interpolator[] inters = new Interpolator[4];

    /// <summary>
    /// Массив для того, чтобы убедиться, что все анимации исчезновения завершены.
    /// </summary>
    private bool[] hided = new bool[4];

    /// <summary>
    /// для того чтобы монетки перемещались сквозь AR и Emptysoul только один раз.
    /// </summary>
    private bool canCoinsMoved = true;

    public void Show() 
    {
        // Clearing delay stops Update's countdown and coin move when Show arrives while a switch
        // to the leaderboard is pending.
        delay = false;
        showDelay = false;

        // The first showing after ForceHide rebuilds the whole panel; a repeated Show only runs
        // AnimateShow.
        if (!visible)
        {
            foreach (exSprite sprite in top.transform.GetComponentsInChildren<exSprite>())
            {
                sprite.enabled = true;
            }
            foreach (exSprite sprite in bottom.transform.GetComponentsInChildren<exSprite>())
            {
                sprite.enabled = true;
            }
            foreach (exSprite sprite in middle.transform.GetComponentsInChildren<exSprite>())
            {
                sprite.enabled = true;
            }
            for (int i = 0; i < scrolls.Length; i++)
            {
                // Scroll i shows mission i and is put back at its resting position in the loop
                // that follows.
                scrolls[i].SetMission(i);
                scrolls[i].Show(true); // params doesn't use    
            }
            for (int i = 0; i < scrolls.Length; i++)
            {
                scrolls[i].transform.localPosition = scrollsNormalPos[i];
            }

            plate.localPosition = plateNormalPos;

            head.Text = "MISSIONS";

            mainText.text = "GET UP AND RUN!";
            // Rebuilds the text mesh so the new string appears in this frame.
            mainText.ForceUpdateMesh(mainText.transform.GetComponent<MeshFilter>().mesh);
            foreach (exSprite sprite in sheeps.GetComponentsInChildren<exSprite>())
            {
                sprite.enabled = true;
            }
            head.Show();
            mainText.enabled = true;

            // The first sheep's wings are kept from tooltip control during the slide;
            // InterpolationEnd hands control back when the slide ends.
            wings[0].NeedTooltipControl = false;

            interShow.SetTo(normalPos);
            // Example: a normalPos.y of 1 makes the slide run from y -11 up to y 1.
            transform.localPosition = normalPos - new Vector3(0.0f, 12.0f, 0.0f);

            interShow.SetFrom(transform.localPosition);
            interShow.SetState(InterpolationState.ShowUp);
            interShow.Play();

            visible = true;
            // Re-arms the one-time coin move for this showing.
            canCoinsMoved = true;
        }    
        else
        {
            AnimateShow();
        }      
    }

    /// <summary>
    /// Скрытие с последующим отображением таблицы лидеров.
    /// </summary>
    public void HideAndShowLeaderboard()
    {
        // Only sets flags; Update does the actual work on later frames.
        showDelay = false;
        delay = true;
        time = 0.0f;
        for (int i = 0; i < hided.Length; ++i)
        {
            hided[i] = false;
        }
    }

    public void ForceHide()
    {
        // Cancels both pending delays so Update stops acting.
        delay = false;
        showDelay = false;
        
        foreach (exSprite sprite in top.transform.GetComponentsInChildren<exSprite>())
        {
            sprite.enabled = false;
        }
        foreach (exSprite sprite in bottom.transform.GetComponentsInChildren<exSprite>())
        {
            sprite.enabled = false;
        }
        foreach (exSprite sprite in middle.transform.GetComponentsInChildren<exSprite>())
        {
            sprite.enabled = false;
        }
        foreach (exSprite sprite in sheeps.GetComponentsInChildren<exSprite>())
        {
            sprite.enabled = false;
        }
        foreach (inGameScroll scroll in scrolls)
        {
            scroll.Hide();
        }

        foreach (exSprite sprite in sheeps.GetComponentsInChildren<exSprite>())
        {
            sprite.enabled = false;
        }
        
        head.Hide();
        mainText.enabled = false;
        visible = false;

        // Calls Stop on every entry of inters, so Awake must have filled all four slots: the plate
        // plus three scrolls.
        foreach (Interpolator inter in inters)
        {
            inter.Stop();
        }

        // Null-checked because the field starts out as null.
        if (coinsResult != null)
        {
            foreach (RSCoinResult coinResult in coinsResult)
            {
                coinResult.Hide(true);
            }
        }
    }

    //для того чтобы убрать смещения в интерполяции при выезде
    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        // Drops events from animations that end after ForceHide.
        if (!visible)
        {
            return;
        }

        switch (state)
        { 
            case InterpolationState.ShowUp:
                // The end of the panel's slide-up hands control back to the wings and starts the
                // countdown to the leaderboard.
                if (interpolator == interShow)
                { 
                    wings[0].NeedTooltipControl = true;
                    HideAndShowLeaderboard();
                }
                else if (interpolator == inters[3])
                {
                    // When the last scroll has appeared, the icon manager slides in the difficulty
                    // switcher.
                    RSMissionIconManager.Instance.AllIconsOpened();
                }
                    break;
            case InterpolationState.Hide:
                if (interpolator == interShow)
                {
                    wings[0].NeedTooltipControl = true;
                }
                else if (interpolator == inters[3])
                { 
                    // The end of the last scroll's hide tells RSManager the mission animation has
                    // run. RSManager then re-registers the side button and shows the avatars.
                    RSManager.MissionAnimationEnd(true);
                } 
                break;
        }
    }

    /// <summary>
    /// Отображение иконки статистики миссии.
    /// </summary>
    /// <param name="pos"> Позиция иконки. </param>
    /// <param name="icon"> Получившая иконка. </param>
    private void ShowMissionIcon(int pos, IconType icon, bool compleated)
    {
        RSMissionIconManager.Instance.Show(pos, icon, compleated);
    }

    private void AnimateShow()
    {
        showDelay = true;
        time = 0.0f;
        // The same hand-off as in the first Show: the wings lose tooltip control until the panel's
        // next end event.
        wings[0].NeedTooltipControl = false;
    }

    void Update() 
    {
        if (delay)
        {
            // Example: with delayBeforeShowLeaderboard at 0.5 and 60 frames per second, about 30
            // frames return early before the rest runs. The static value is used up here and is
            // not reset.
            if (delayBeforeShowLeaderboard > 0)
            {
                delayBeforeShowLeaderboard -= Time.deltaTime;                
                return;
            }

            // canCoinsMoved keeps the coin move to once per showing, even though delay stays true
            // across frames.
            if (coinsResult != null && canCoinsMoved)
            {
                foreach (RSCoinResult coinResult in coinsResult)
                {
                    coinResult.MoveToTarget();
                }
                canCoinsMoved = false;
            }

            // Runs on every frame while delay is set and the countdown is over.
            RSManager.curState = ResultScreenState.ShowMissions;
        }
    }
    
    void Awake()
    {
        instance = this;
        head = GetComponentInChildren<InGameToolTipHead>();
        interShow = GetComponent<Interpolator>(); 
        interShow.SetListener(this); 
        normalPos = transform.localPosition; 
        // All wings start without tooltip control; only the first one gets it later, through
        // InterpolationEnd.
        wings = sheeps.GetComponentsInChildren<SheepWingsTooltip>(); 
        foreach (SheepWingsTooltip w in wings) 
        {
            w.NeedTooltipControl = false; 
        }

        plateNormalPos = plate.transform.localPosition;
        scrollsNormalPos = new Vector3[scrolls.Length];
        // Slot 0 holds the plate and scroll i goes to slot i + 1, so at most three scrolls fit in
        // the four slots.
        inters[0] = plate.GetComponent<Interpolator>();
        for (int i = 0; i < scrolls.Length; i++) 
        {
            scrollsNormalPos[i] = scrolls[i].transform.localPosition;
            inters[i + 1] = scrolls[i].transform.GetComponent<Interpolator>();
        }

        // индикатор
        if (header != null)
        {
            headerInterpolator = header.GetComponent<Interpolator>();

            if (headerInterpolator != null)
            {
                headerInterpolator.SetFrom(header.transform.localPosition);
                // The header slides between its placed position and a point 2 units to the right.
                headerInterpolator.SetTo(header.transform.localPosition + new Vector3(2.0f, 0));
            }
        }        

        // Ends hidden with visible false, so the first Show takes the full build path.
        ForceHide();
    }
}
