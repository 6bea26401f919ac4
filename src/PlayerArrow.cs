/*
 * Wraps the arrow sprite. It caches its own transform and starts hidden, and it offers show and
 * hide, a 2D rotation in degrees and a local position that keeps the current depth.
 */
using UnityEngine;

public class PlayerArrow : ComponentBase {
    #region Serialized fields

    [SerializeField]
    private exSprite sprite;

    #endregion

    #region Private fields

    #endregion

    private Transform selfTrasform;

    #region Unity methods

    public void SetSpriteEnabled(bool isEnabled)
    {
        // Both the sprite component and its renderer are toggled, so nothing of it draws while
        // hidden.
        sprite.enabled = isEnabled;
        sprite.renderer.enabled = isEnabled;
    }

    public void SetRotation2D(float angleInDegrees)
    {
        selfTrasform.localRotation = Quaternion2DHelper.RotationWithDegrees(angleInDegrees);
    }

    public void SetPositionLocal(float x, float y)
    {
        // z is copied from the current local position, so only x and y move.
        selfTrasform.localPosition = new Vector3(x, y, selfTrasform.localPosition.z);
    }

    public Transform SelfTransform
    {
        get { return selfTrasform; }
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            selfTrasform = transform;
        }

        selfTrasform = transform;

        SetSpriteEnabled(false);

        
    }

    private void Update()
    {

    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    #endregion
}
