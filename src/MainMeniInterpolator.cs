/*
 * Slides a menu button between its parent's position and the spot where it was placed in the
 * scene, and feeds the interpolation value t into the button's scale and badge while it moves.
 * Show and Hide pick the direction of travel, and their flag decides whether the button grows
 * during the move or keeps full size.
 */
using UnityEngine;

public class MainMeniInterpolator : Interpolator {
    [SerializeField]
    protected Transform parent;
    protected Vector3 normalPos;
    protected float scale;
    protected IMainMenuButton button;

    protected bool needScale = true;

    /// <summary>
    /// When needScale is set and t is strictly between 0 and 1, the button is drawn at scale*t. The
    /// badge gets t on every frame, including at the ends.
    /// </summary>
    protected void Update() {
        base.Update();
        if (button == null) return;
        if(needScale)
        if (t != 0 && t != 1)
            button.SetScale(scale*t);
        button.SetBadgeValue(t);
    }

    protected void Awake() {
        base.Awake();
        normalPos = transform.position;
        // The button starts at the parent's position, with z set to the parent's z minus the
        // placed z.
        transform.position = parent.transform.position - new Vector3(0, 0, normalPos.z);
        SetFrom(transform.position);
        SetTo(normalPos);
        button = GetComponent<BoxButton>() as IMainMenuButton;
        scale = parent.GetComponent<exSprite>().scale.x;
        if (button != null) button.SetScale(scale);
    }

    public InterpolationState State { get { return state; } }

    public void Show(bool doScale = true) {
        if (button == null) return;
        // With doScale false, the full scale is applied at once, and Update leaves it unchanged
        // for the whole move.
        if (!doScale) {
            button.SetScale(scale);
        }
        needScale = doScale;
        SetState(InterpolationState.ShowUp);
        Play();
    }

    public void Hide(bool doScale = true) {
        if (button == null) return;
        if (!doScale) {
            button.SetScale(scale);
        }
        needScale = doScale;
        SetState(InterpolationState.Hide);
        Play();
    }
}
