/*
 * Computes the camera's target position, tilt and zoom from the followed object, 7 units ahead of
 * it on x. A speed factor k, taken from the player's x velocity, drives the height, tilt and zoom.
 * InitRevival sets the lead to zero so it grows back to 7. SetOnLerp blends from the camera
 * position captured at Initialize toward the target, then returns the controller to Lerp.
 */
using UnityEngine;

public class Cmp_CameraSticker : Cmp_CameraStickerBase
{
	Transform cam;
	Transform selfTransform;

    Vector3 pos;
	float groundPos;
	float baseHeight;
	float oldY;
    Player player;
    PlayerSheepRider sheepRider;

    bool isFirstUpdate;
    float shiftX = 7f;

    [SerializeField]
    Vector3 offset;
    [SerializeField]
    float followSpeed;
    [SerializeField]
    AnimationCurve interpolation;

    float interpolationTime;
    Vector3 cmPos_from;

    bool onLerp;

	public override void Initialize(bool firstInit)
	{
		base.Initialize( firstInit );
        if (firstInit)
        {
            if (playObject is Player)
            {
                player = playObject as Player;
            }

            if (playObject is PlayerSheepRider)
            {
                sheepRider = playObject as PlayerSheepRider;
            }
        }

		groundPos = Ground.GetInstance().GetHeighGround();
		baseHeight = groundPos + 5.8f;
		selfTransform = transform;
		cam = Camera.mainCamera.transform;
		oldY = transform.position.y;
        isFirstUpdate = true;

        InitCameraLerpFields();
	}

    public void InitRevival()
    {
        shiftX = 0f;
    }

    public override void GetCameraTransformation( ref Vector2 position,
        ref Quaternion rotation, ref float ZoomFactor )
    {
        float k = PlayerVelocityInfo.Instance.VelocityCoef;
        PlayObject player = GameInfo.GetInstance().Player;
        if (player != null)
        {
            Rigidbody playerRigidbody = player.rigidbody;
            if (playerRigidbody != null)
            {
                // k is 0 at MIN_VELOCITY and 1 at MIN_VELOCITY plus RANGE_VELOCITY. It is capped
                // at 2 but has no lower bound.
                k = Mathf.Min((playerRigidbody.velocity.x - PlayerVelocityInfo.MIN_VELOCITY) / PlayerVelocityInfo.RANGE_VELOCITY, 2f);
            }
        }

        pos = selfTransform.position;
        if (this.player != null)
        {
            pos.y = this.player.GetColliderBottom() + (1.5f - k);
        }
        else if (sheepRider != null)
        {
            pos.y = sheepRider.GetColliderBottom() + (1.5f - k);
        }

        float deltaY = pos.y - oldY;
        // The tilt is 0 while y changes by less than 0.01 per call. Otherwise it is 2.5*k degrees
        // when y drops and -2.5*k when y rises.
        rotation = Quaternion2DHelper.RotationWithDegrees(deltaY < 0.01f && deltaY > -0.01f ? 0f : (deltaY < 0f ? 2.5f * k : -2.5f * k));
        oldY = pos.y;

        if (shiftX < 7f)
        {
            shiftX += Time.deltaTime * PlayerRevival.Instance.CameraSpeed;
        }
        else
        {
            shiftX = 7f;
        }

        pos.x = pos.x + shiftX;
        deltaY = pos.y - groundPos;
        // Mathf.Lerp clamps t, so y is 8.16 for any k of 2 or more. With ground 0 and y 3: k 0
        // gives 5.8 + 0.45 - 1 = 5.25. k 1 gives 5.7, then halfway to 8.16, which is 6.93.
        pos.y = Mathf.Lerp(baseHeight + ((1f + k) * 0.15f) * (pos.y - groundPos) - 1f, 8.16f, k * 0.5f);
        pos.z = -10f;
		
		// The first call after Initialize leaves position unchanged, but rotation and zoom are
		// still written.
		if (isFirstUpdate)
		{
			isFirstUpdate = false;
		}
		else
		{
        	position = pos;
		}

        if (onLerp)
        {
            position = CalculateLerpPos(pos);
        }

		// The zoom is 0.93 at k 0 or below and 1.07 at k 1 or above.
		ZoomFactor = Mathf.Lerp(0.93f, 1.07f, k);
	}

    #region Camera Lerp On Revive
    void InitCameraLerpFields()
    {
        cmPos_from = cam.position;

        interpolationTime = 0f;
        onLerp = false;
    }

    Vector3 CalculateLerpPos(Vector3 pos)
    {
        Vector3 to = pos;
        to.z = cmPos_from.z;
        // The blend lasts 1/followSpeed seconds and keeps the starting z throughout.
        interpolationTime += Time.deltaTime * followSpeed;
        Vector3 vLerp = Vector3.Lerp(cmPos_from, to, interpolation.Evaluate(interpolationTime));
        if (interpolationTime >= 1f)
        {
            interpolationTime = 0f;
            onLerp = false;
            CameraControllerNew.Instance.SetState(CameraControllerState.Lerp);
        }
        return vLerp;
    }

    public void SetOnLerp()
    {
        onLerp = true;
        interpolationTime = 0f;
        CameraControllerNew.Instance.SetState(CameraControllerState.NoLerp);
    }
    #endregion
}
