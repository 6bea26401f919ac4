/*
 * Supplies the camera position, rotation and zoom while the player falls. GetCameraTransformation
 * works in two modes chosen by IsStickToBody: a gradual follow of the fall body, or a tight follow
 * clamped to a minimum height. Initialize caches the fall transform on first init and starts in
 * the gradual mode.
 */
using UnityEngine;

public class Cmp_PlayerFallCameraSticker : Cmp_CameraStickerBase
{
    const float TIME_ANIMATION = 2.3f;
    const float MAX_CAMERA_DISPLACMENT_X = 44;
    const float MIN_CAMERA_DISPLACMENT_X = 18;
    const float CAMERA_LOW_LEVEL_Y = 4f;

    [SerializeField]
    private AnimationCurve m_curveX;

    [SerializeField]
    private AnimationCurve m_curveY;

    PlayerFall m_playerFall;

    Transform m_playerFallTrans;
    float m_heightDisplacment;

    float m_currentTime;

    Vector3 m_startPosition;
    Vector3 m_endPosition;
    Transform m_cameraTransform;

    Vector3 m_startOffset;

    bool isStickToFallBody;

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {
            m_playerFall = playObject.GetComponent<PlayerFall>();
            m_playerFallTrans = m_playerFall.transform;
        }
        m_cameraTransform = Camera.mainCamera.transform;

        m_currentTime = 0f;

        m_startPosition = m_cameraTransform.position;

        m_endPosition = new Vector3(m_startPosition.x + MIN_CAMERA_DISPLACMENT_X + PlayerVelocityInfo.Instance.VelocityCoef * 26f,
                                            CAMERA_LOW_LEVEL_Y,
                                            m_startPosition.z);
        // Records the body's offset from the camera at the start; the gradual mode uses its x when
        // the camera is behind the body.
        m_startOffset = playObject.transform.position - m_cameraTransform.position;

        IsStickToBody = false;
    }

    public override void GetCameraTransformation(ref Vector2 position,
                                                 ref Quaternion rotation,
                                                 ref float ZoomFactor)
    {
        Vector2 fallPosition = m_playerFallTrans.position;

        // если камера не прилеплена к падшему телу
        if (!isStickToFallBody)
        {
            // Using deltaTime as the Lerp factor moves y by that fraction of the remaining gap
            // each frame. At 0.02 it covers 2% of the gap.
            position.y = Mathf.Lerp(position.y, fallPosition.y, Time.deltaTime);

            if (position.x > fallPosition.x)
            {
                position.x = Mathf.Lerp(position.x, fallPosition.x, Time.deltaTime);
            }
            else
            {
                // When the camera is at or behind the body, it is placed just behind the body by
                // the start offset scaled by deltaTime, not lerped.
                position.x = fallPosition.x - m_startOffset.x * Time.deltaTime;
            }

            ZoomFactor = 1f;
            rotation = Quaternion.Lerp(rotation, Quaternion.identity, Time.deltaTime);
        }
        else
        {
            // Moves a quarter of the remaining gap each call. y is then replaced, so it never
            // drops below CameraControllerNew.MinY.
            position = position + (fallPosition - position) * 0.25f;
            position.y = Mathf.Max(CameraControllerNew.MinY, fallPosition.y);
            ZoomFactor = 1f;
            rotation = Quaternion.identity;
        }
    }
    
    /// <summary>
    /// There is only a setter. Besides storing the mode, it switches the shared camera controller
    /// between NoLerp (stuck) and Lerp (not stuck).
    /// </summary>
    public bool IsStickToBody 
    {
        set
        {
            isStickToFallBody = value;
            if (isStickToFallBody)
                CameraControllerNew.Instance.SetState(CameraControllerState.NoLerp);
            else
                CameraControllerNew.Instance.SetState(CameraControllerState.Lerp);
        }
    }
}
