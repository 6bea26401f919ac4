/*
 * Quit button of the result screen. It slides in from the right, and a click hides the result
 * screen and loads LoadingScene with MainMenuStats.SceneToLoad set to the main menu. RSManager
 * shows and hides it and hands it the pause menu's animation curve through Curve.
 */
using UnityEngine;

/// <summary>
/// Кнопка выхода из Intergame 
/// </summary>
public class RSQuitButton : BoxButton 
{
    #region variables

    private const string FIRST_SPRITE_NAME = "menu";
    private const string SECOND_SPRITE_NAME = "menu_pushed";

    private static RSQuitButton instance;
    private exSprite sprite, plate;
    private Interpolator inter;
    private Vector3 normalPos;

    #endregion

    #region static methods

    public static RSQuitButton GetInstance()
    {
        return instance;
    }

    #endregion

    #region unity methods

    private void Awake()
    {
        instance = this;
        sprite = GetComponent<exSprite>();
        plate = transform.GetChild(0).GetComponent<exSprite>();
        inter = GetComponent<Interpolator>();
        normalPos = transform.localPosition;

        // The resting x is the midpoint between the camera width and the largest renderer bounds
        // centre x, which is floored at 0. Example: a cameraWidth of 5 and a largest centre of 3
        // give 4.
        float x = 0.0f;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            x = Mathf.Max(x, r.bounds.center.x);
        }
        normalPos.x = (UIComponentCamera.cameraWidth + x) * 0.5f;
        normalPos.y = 2.0f;

        // Starts hidden and unregistered until RSManager.Show is called.
        Hide();
    }

    #endregion

    #region public methods

    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);
        sprite.enabled = true;
        plate.enabled = true;

        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        inter.SetTo(normalPos);
        // Each showing starts the slide 10 units to the right of the resting position.
        transform.localPosition = normalPos + new Vector3(10.0f, 0.0f, 0.0f);
        inter.SetFrom(transform.localPosition);
        inter.SetState(InterpolationState.ShowUp);
        inter.Play();
    }

    public void Hide()
    {
        BoxButtonListener listener = BoxButtonListener.GetInstance();
        // The listener is null-checked because Hide also runs from Awake, possibly before the
        // listener exists.
        if (listener != null)
        {
            listener.RemoveButton(this);
        }
        sprite.enabled = false;
        plate.enabled = false;
    }

    #endregion

    #region BoxButton overrides

    public override void Down()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SECOND_SPRITE_NAME));
        // ForceUpdateMesh rebuilds the shared mesh so the swapped sprite appears at once.
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        RSManager.Hide();

        int diff = -1, page = -1;
        LevelController.GetLevelPackLevel(out diff, out page);
        // SceneToLoad is assigned before the asynchronous load is started.
        MainMenuStats.SceneToLoad = LoadingScene.MainMenu;

        Loader.LoadManager.LoadLevelAsync("LoadingScene");
    }

    public override void Out()
    {
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(FIRST_SPRITE_NAME));
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one;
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
