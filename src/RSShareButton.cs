/*
 * Share button of the result screen. Pressing it swaps in the pushed sprite at scale 1.1, and
 * releasing or clicking restores the normal look. A click reports a share_tap event through
 * Keen.Send with an empty parameter dictionary. Awake computes a resting position and hides the
 * button, and RSManager sets its Curve and calls Show and Hide.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Кнопка шаринга
/// </summary>
public class RSShareButton : BoxButton
{
    #region variables

    private const string FIRST_SPRITE_NAME = "shared_sreen";
    private const string SECOND_SPRITE_NAME = "shared_sreen_pushed";

    protected static RSShareButton instance;
    private exSprite sprite;
    [SerializeField]
    private exSprite plate = null;
    private Interpolator inter;
    private Vector3 normalPos;

    #endregion

    #region static methods

    public static RSShareButton GetInstance()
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
        // The resting x is the midpoint between the camera width and the largest renderer centre
        // x, placed at y 0.5, between the quit button (y 2) and the replay button (y -2).
        normalPos.x = (UIComponentCamera.cameraWidth + x) * 0.5f;
        normalPos.y = 0.5f;

        Hide();
    }

    #endregion

    #region public methods

    public void Show()
    {
    }

    public void Hide()
    {
        BoxButtonListener listener = BoxButtonListener.GetInstance();
        // Null-checked because Hide also runs from Awake.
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
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
        transform.localScale = Vector3.one * 1.1f;
    }

    public override void Click()
    {
        // Out restores the normal sprite and scale before the event is sent.
        Out();
        Keen.Send("share_tap", new Dictionary<string, object>());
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
