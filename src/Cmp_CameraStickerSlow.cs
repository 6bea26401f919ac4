/*
 * Places the camera 7 units ahead of the object and lets it fall slowly behind. Only the position
 * is set.
 */
using UnityEngine;

public class Cmp_CameraStickerSlow : Cmp_CameraStickerBase
{
    Transform cam;
    Transform selfTransform;

    Vector3 pos;
    float groundPos;
    float baseHeight;
    float startX;

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        groundPos = Ground.GetInstance().GetHeighGround();
        baseHeight = groundPos + Camera.mainCamera.orthographicSize - 1.2f;
        selfTransform = transform;
        startX = selfTransform.position.x;
        cam = Camera.mainCamera.transform;
    }

	public override void GetCameraTransformation(ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor)
    {
        pos = selfTransform.position;
        float delta = pos.x - startX;
        // The camera keeps 0.82 of the object's x motion: after 10 units of movement it is at
        // startX + 15.2.
        pos.x = pos.x + 7f - delta * .18f;
        float heightAboveGround = pos.y - groundPos;
        // The height follows only 15% of the object's height above ground.
        pos.y = baseHeight + 0.15f * heightAboveGround;
        pos.z = -10f;
    
        position = pos;
    }
}
