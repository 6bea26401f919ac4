/*
 * Tips a dying runner over. The component is disabled after Initialize, and the Die callback
 * enables it. Each Update then turns the runner body about a point near the bottom of its capsule
 * at 300 degrees per second. After 0.3 seconds it snaps the body to -90 degrees, calls EndDeath
 * and FallOnGround on Runner and disables itself. Every frame the visual child is set back upright
 * and slid sideways in proportion to the tilt.
 */
using UnityEngine;

public class Cmp_RunnerCollisionRotation : ComponentBase, IRunner
{
    private const float ANGLE = 90.0f;
    private const float TIME_ROTATION = 0.3f;
    private const float ROTATE_ANGLE_PER_SECOND = 300f;
    private const float DIV_90 = 1f/90f;
    
    private Runner m_runner;
    
    [SerializeField]
    private Transform m_headColliderRotation;
    
    private float m_currentTime;
    
    private Vector3 m_pointRotation;
    
    private Cmp_RunnerVisual m_visual;
    
    private Transform selfTransform;
    private Transform visualTransform;
    private float visualZ;
    
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            m_runner = playObject as Runner;
            m_visual = m_runner.GetComponentInChildren<Cmp_RunnerVisual>();
            selfTransform = m_runner.PlayTransform;
            visualTransform = m_visual.transform;
            
            CapsuleCollider capsule = GetComponent<CapsuleCollider>();
            
            // Pivot offset to the centre of the capsule's lower hemisphere. For example, a height
            // of 2 and a radius of 0.5 give (0, -0.5, 0) below the position.
            m_pointRotation = new Vector3(0, -capsule.height * 0.5f + capsule.radius, 0);
        }
        
        m_currentTime = 0;
        
        m_runner.AddListener(this);

        // A previous death leaves the runner at -90 degrees with its visual shifted, so every
        // rotation and the visual's x and y are reset here.
        selfTransform.rotation = Quaternion.identity;
        visualTransform.rotation = Quaternion.identity;
        Vector3 pos = visualTransform.localPosition;
        pos.x = pos.y = 0; 
        visualTransform.localPosition = pos;

        m_headColliderRotation.rotation = Quaternion.identity;
        // Stays off until Die enables Update.
        enabled = false;
    }
    
    //----------------------------------------------
    //  IRunner
    //----------------------------------------------
    
    public void Run()
    {

    }

    public void Jump()
    {
        
    }
    
    public void Die()
    {
        enabled = true;
    }

    public void LandGround()
    {

    }

    public void FallOnGround()
    {
        
    }
    
    //----------------------------------------------
    //  Other
    //----------------------------------------------
    
    private void Update()
    {


        // Angle for this frame. At 60 fps it is 300/60 = 5 degrees, and the 0.3 s duration totals
        // about 90 degrees, matching ANGLE.
        float rot = ROTATE_ANGLE_PER_SECOND * Time.deltaTime;
        
        m_headColliderRotation.rotation = Quaternion2DHelper.RotationWithDegrees(-rot);
        // The negative angle about Vector3.forward turns the body clockwise around the
        // capsule-bottom pivot.
        selfTransform.RotateAround(selfTransform.position + m_pointRotation, Vector3.forward, - rot); 
        
        m_currentTime += Time.deltaTime;

        // The end depends on elapsed time, not on the angle reached, so the body is snapped to
        // exactly -90 whatever the frame rate added up to.
        if (m_currentTime >= TIME_ROTATION)
        {
            selfTransform.rotation = Quaternion2DHelper.RotationWithDegrees(-ANGLE);
            
            m_runner.EndDeath();
            m_runner.FallOnGround();
            enabled = false;
        }
        
        
        // Zeroing the world rotation keeps the visual upright while its parent tips. Its local z
        // angle then mirrors the tilt: a parent at -30 gives a local z of 30 and x = 0.3434849 ×
        // 30/90 ≈ 0.114, and at -90 x reaches about 0.343.
        visualTransform.rotation = Quaternion.identity;
        visualTransform.localPosition = new Vector3(0.3434849f*(visualTransform.localRotation.eulerAngles.z * DIV_90), 0, visualTransform.localPosition.z); 
    }
}
