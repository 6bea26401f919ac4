using UnityEngine;

public class Cmp_CameraStickerBase : ComponentBase
{
    public static Cmp_CameraStickerBase currentCameraSticker = null;

    public override void Initialize(bool firstInit)
    {
        // Only reused instances become the current sticker; the first setup does not.
        if (!firstInit)
        {
            currentCameraSticker = this;
        }
        CameraControllerNew.Instance.SetState(CameraControllerState.Lerp);
    }

	public virtual void GetCameraTransformation( ref Vector2 position,
        ref Quaternion rotation, ref float ZoomFactor ) {}
}
