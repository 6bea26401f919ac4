/*
 * Replay button of the result screen. It slides in from the right below the quit button at a base
 * scale of 1.5, with an optional shine animation. On click it hides the game over menu and
 * restarts the level. RSManager sets its Curve to the pause menu's curve.
 */
using UnityEngine;

/// <summary>
/// Кнопка перезапуска Intergame 
/// </summary>
public class RSReplayButton : BoxButton
{
    #region variables

    private const string FIRST_SPRITE_NAME = "retry";
    private const string SECOND_SPRITE_NAME = "retry_pushed";

    protected static RSReplayButton instance;
    private exSprite sprite;
    [SerializeField]
    private exSprite plate = null;
    private Interpolator inter;
    private Vector3 normalPos;

    private ButtonAnimation anim;

    #endregion

    #region static methods

    public static RSReplayButton GetInstance()
    {
        return instance;
    }

    #endregion

    #region unity methods

    private void Awake()
    {
        instance = this;
        sprite = GetComponent<exSprite>();
        inter = GetComponent<Interpolator>();
        normalPos = transform.localPosition;

        float x = 0.0f;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            x = Mathf.Max(x, r.bounds.center.x);
        }
        // Uses the same resting x rule as the quit button, (cameraWidth + largest renderer centre
        // x) * 0.5, but at y -2.
        normalPos.x = (UIComponentCamera.cameraWidth + x) * 0.5f;
        normalPos.y = -2.0f;

        // Must be found before the Hide call below, because Hide switches this animation off.
        anim = this.GetComponentInChildren<ButtonAnimation>();

        Hide();
    }

    #endregion

    #region public methods

    /// <summary>
    /// shiny turns the ButtonAnimation on or off for this showing only.
    /// </summary>
    public void Show(bool shiny = true)
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);
        sprite.enabled = true;
        plate.enabled = true;

        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        sprite.scale = new Vector2(0.008f, 0.008f);
        anim.Animate = shiny;
        inter.SetTo(normalPos);
        transform.localPosition = normalPos + new Vector3(10.0f, 0.0f, 0.0f);
        // Down multiplies this base scale of 1.5 by 1.1, giving 1.65, and Out restores it.
        transform.localScale = Vector3.one * 1.5f;
        inter.SetFrom(transform.localPosition);
        inter.SetState(InterpolationState.ShowUp);
        inter.Play();
    }

    public void Hide()
    {
        BoxButtonListener listener = BoxButtonListener.GetInstance();
        if (listener != null)
            listener.RemoveButton(this);

        sprite.enabled = false;
        plate.enabled = false;
        anim.Animate = false;
    }

    #endregion

    #region BoxButton overrides

    public override void Down()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.5f * 1.1f;
    }

    public override void Click()
    {
        // Out runs first so the pressed sprite and scale are reset before the level restarts.
        Out();
        GameOverMenu.Hide();
        LevelController.Instance.RestartLevel();
    }

    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.5f;
    }

    #endregion

    public AnimationCurve Curve
    {
        get
        {
            return inter.Curve;
        }
        set
        {
            inter.Curve = value;
        }
    }
}
