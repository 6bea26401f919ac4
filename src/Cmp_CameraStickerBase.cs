/*
 * Base class for camera stickers. Each Initialize makes this the current sticker and sets the
 * camera controller to Lerp; the default transformation changes nothing.
 */
using UnityEngine;

public class Cmp_CameraStickerBase : ComponentBase
{
    public static Cmp_CameraStickerBase currentCameraSticker = null;

    public override void Initialize(bool firstInit)
    {
        currentCameraSticker = this;
        CameraControllerNew.Instance.SetState(CameraControllerState.Lerp);
    }

	public virtual void GetCameraTransformation( ref Vector2 position,
        ref Quaternion rotation, ref float ZoomFactor ) {}
}
