/*
 * Steers a computer-run runner in LateUpdate. While it is airborne, its speed eases toward 1.4
 * times the run speed. While it is alive on the ground, it casts two rays ahead, one straight and
 * one angled down, against barrier, dead-barrier and shadow layers, and jumps if either ray hits.
 * It then eases the speed toward the run speed. The eased speed is handed to Runner.Run every
 * frame, and a dead runner gets no call.
 */
using UnityEngine;

public class Cmp_RunnerMoveLogic : ComponentBase
{
    private const float JUMP_SPEED = 18f;
    private const float RUN_SPEED = 5.6f;
    private const float DIV_RUN_SPEED = 1f/RUN_SPEED;
    private const float RUN_SPEED_1_4 = RUN_SPEED * 1.4f;
    
    private const float FORWARD_VISION = 2f;
    private const float FORWARD_VISION_SLOW = 0.3f;
    
    /// <summary>
    /// Shared by all instances and filled once by BuildRaysDir.
    /// </summary>
    private static Vector3[] raysDir = null;
    
    private static void BuildRaysDir()
    {
        if (raysDir != null)
        {
            return;
        }
        
        raysDir = new Vector3[2];
        raysDir[0] = Vector3.right;
        // Right and down at 45 degrees, normalized so the ray length equals the vision distance.
        raysDir[1] = (Vector3.right - Vector3.up).normalized;
    }
    
    
    private int layerMask;
    
    private Runner runner;

    private Transform selfTransform;
    private Rigidbody selfRigidBody;
    
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            runner = playObject as Runner;
            selfTransform = transform;
            selfRigidBody = runner.rigidbody;
            
            layerMask =   1 << LayerMask.NameToLayer("_obstacles/Barrier") 
                        | 1 << LayerMask.NameToLayer("DeadBarrier") 
                        | 1 << LayerMask.NameToLayer("Shadow");
                        
            BuildRaysDir();
        }
        
        // Each initialization restarts the eased speed at RUN_SPEED.
        fakeSpeed = RUN_SPEED;
    }
    
    //----------------------------------------------
    //  other
    //----------------------------------------------
    
    public float fakeSpeed;
    
    private void LateUpdate()
    {
        if (runner.IsFly())
        {
            // Each frame closes deltaTime/4 of the gap to the target. For example, at 5.6 toward
            // 7.84 with dt 0.02 the speed gains 0.0112.
            runner.Run(fakeSpeed = fakeSpeed + ((RUN_SPEED_1_4 - fakeSpeed) * Time.deltaTime) * 0.25f);
        }
        else if (!runner.IsDead())
        {
            // When AnotherPlayer is set, the vision distance is scaled by 1 + 1.5 × VelocityCoef.
            float mul = runner.AnotherPlayer ? 
                PlayerVelocityInfo.Instance.VelocityCoef * 1.5f + 1.0f :
                1;
            
            // Vision grows from 0.3 at rest to 2 at run speed, and Lerp clamps anything faster to
            // 2. At vx 2.8 the factor is 0.5, giving 1.15 before mul.
            float forwardVision = Mathf.Lerp(FORWARD_VISION_SLOW, FORWARD_VISION, selfRigidBody.velocity.x * DIV_RUN_SPEED) * mul;
            
            // Both rays start one unit above the runner's position.
            bool jump = Physics.Raycast(selfTransform.position + Vector3.up, raysDir[0], forwardVision, layerMask);
            if (!jump)
            {
                jump = Physics.Raycast(selfTransform.position + Vector3.up, raysDir[1], forwardVision, layerMask);
            }
            
            if (jump)
            {
                runner.Jump(JUMP_SPEED);
            }

            runner.Run(fakeSpeed = fakeSpeed + ((RUN_SPEED - fakeSpeed) * Time.deltaTime) * 0.25f);
        }
    }
}
