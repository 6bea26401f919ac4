/*
 * Places the battle camera each frame through GetCameraTransformation: it follows the parent
 * transform plus an offset, eases in from where the camera stood at Initialize, and zooms toward
 * zoomFactor. Initialize snapshots the camera position and size, resets both timers, sets
 * CameraControllerNew to NoLerp and switches the sky to its battle state. Nothing is written until
 * LevelStart sets isPlaying.
 */
using UnityEngine;

public class Cmp_BattleCameraSticker : Cmp_CameraStickerBase, IMainThread, IPlayer {

    public const float CAMERA_ORTHTOSIZE = 7f;

    [SerializeField]
    private float followSpeed = 5f;

    public Vector3 offset;
    private Vector3 currentOffset;
    
    [SerializeField]
    private float zoomFactor = 1f;
    [SerializeField]
    private float zoomSpeed = 5f;  
    private float zoomTime;

    public AnimationCurve interpolation;

    private float interpolationTime;

    private float orthoSize_to;
    private float orthoSize_from;

    private Vector3 cmPos_from;
    Camera cam;
    Transform camTransform;

    Transform rootTransform;

    Vector3 initOffset;

    private bool isPlaying = false;
    private bool initOffsetNull = false;

    bool yLock = false;

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        if(firstInit)
        {
            cam = Camera.mainCamera;
            camTransform = cam.transform;

            MainThread.GetInstance().AddListener(this);

            rootTransform = transform.parent;

            Player player = rootTransform.GetComponent<Player>();
            if(player != null)
            {
                player.AddListener(this);
            }
        }

        cmPos_from = camTransform.position;

        if (initOffsetNull)
        {
            initOffset = Vector3.zero;
        }
        else
        {
            // Gap between the camera's current spot and the follow target; it is blended to zero
            // over the first followSpeed seconds, so the camera moves onto the target gradually
            // instead of jumping.
            initOffset = cmPos_from - (rootTransform.position + offset);
        }        

        // Zoom is a multiple of CAMERA_ORTHTOSIZE: an ortho size of 14 starts the zoom at 2, which
        // then moves to zoomFactor (1 by default, which is size 7).
        orthoSize_from = cam.orthographicSize / CAMERA_ORTHTOSIZE;
        orthoSize_to = zoomFactor;

        zoomTime = 0f;
        interpolationTime = 0f;

        CameraControllerNew.Instance.SetState(CameraControllerState.NoLerp);

        Sky.Instance.SetState(SkyState.Battle, 0.5f);

        currentOffset = offset;
    }

    public override void GetCameraTransformation(ref Vector2 position, ref Quaternion rotation, ref float ZoomFactor)
    {
        if (!isPlaying)
            return;
        
        // Moves the live offset 5% of the way toward offset each frame, so a runtime change of
        // offset shifts the camera smoothly, at a rate tied to the frame rate.
        currentOffset = Vector3.Lerp(currentOffset, offset, 0.05f);

        Vector3 followCameraPosition = rootTransform.position + currentOffset;
        followCameraPosition.z = cmPos_from.z;
       
        float deltaTime = Time.deltaTime;
        Vector3 cameraPosition = Vector3.zero;

        if (interpolationTime < 1f)
        {
            // interpolationTime reaches 1 after followSpeed seconds (5 by default); the
            // interpolation curve shapes the blend from initOffset to zero.
            interpolationTime += deltaTime / followSpeed;            

            Vector3 lerpedPos = Vector3.Lerp(initOffset, Vector3.zero, interpolation.Evaluate(interpolationTime));          

            cameraPosition = lerpedPos + followCameraPosition;
        }
        else
        {
            cameraPosition = followCameraPosition;
        }

        // The camera y never goes below the current ortho size (7 times the zoom), so the view
        // never shows below y = 0; yLock pins it there.
        if (cameraPosition.y < cam.orthographicSize || yLock)
            cameraPosition.y = cam.orthographicSize;

        position = cameraPosition;

        // ZoomFactor is written only while the zoom runs; after that the caller's value passes
        // through unchanged.
        if(zoomTime < 1f)
        {
            zoomTime += deltaTime / zoomSpeed;

            ZoomFactor  = Mathf.Lerp ( orthoSize_from, orthoSize_to, interpolation.Evaluate(zoomTime));
        }

        rotation = Quaternion.identity;
    }

    /// <summary>
    /// Restarts the zoom from the camera's current size toward factor, over zoomSpeed seconds.
    /// </summary>
    public void ChangeZoomFactor( float factor)
    {
        zoomTime = 0f;
        orthoSize_from = cam.orthographicSize / CAMERA_ORTHTOSIZE;
        orthoSize_to = factor;
    }

    #region IPlayer implementation

    public void LevelStart()
    {
        this.isPlaying = true;
    }

    public void LevelEnd()
    {

    }

    public void PlayerDeath()
    {   
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
    }

    public void Created() { }
    public void Run() { }
    public void Jump() { }
    public void Die() { }
    public void LandGround() { }
    public void Levitation() { }
    public void CollisionWith(string tag, bool isJumpDown) { }
    public void Invulnerable(float time) { }
    public void DieOf(PlayObject killer) { }
    public void PlayerEvent(EPlayerEvent plEvent, object obj) { }

    #endregion
}
