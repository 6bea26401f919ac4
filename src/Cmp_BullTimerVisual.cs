/*
 * Positions the bull timer's text sprite. The sprite is hidden at the end of every Initialize and
 * on Hide; TickTime does nothing. The x position comes from a point 16 pixels from the left of the
 * UI camera, taken at Initialize.
 */
using UnityEngine;

public class Cmp_BullTimerVisual : ComponentBase, IBullTimer
{
    exSpriteFont textSprite;

    float world_y;
    Vector3 pos;
    Vector3 timerScreenPoint;

    UIComponentCamera cam;
    BullTimer bullTimer;

    Transform uiCam;
    Transform mainCam;
    Transform curentTransform;

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            bullTimer = playObject as BullTimer;
            textSprite = GetComponent<exSpriteFont>();
            cam = UIComponentCamera.GetInstance();
            uiCam = cam.transform;
            curentTransform = transform;

            mainCam = Camera.mainCamera.transform;

            timerScreenPoint = new Vector3(16f, 0f, 0f);
            world_y = Ground.GetInstance().GetHeighGround() + 5f;
        }

        textSprite.enabled = true;
        bullTimer.AddListener(this);
        pos = cam.camera.ScreenToWorldPoint(timerScreenPoint);
        Hide();
    }

    public void Hide()
    {
        textSprite.enabled = false;
    }

    public void TickTime(int seconds) 
    {}

    void Update() 
    {
        float deltaY = mainCam.position.y - uiCam.position.y;
        // This subtracts the height gap between the two cameras: with world_y 5, the main camera
        // at 8 and the UI camera at 0, the sprite sits at -3.
        pos.y = world_y - deltaY;
        pos.z = 0f;
        curentTransform.position = pos;
    }
}
