/*
 * Drives a runner's 3D model. Each initialization picks one of three run clips at random and keeps
 * it playing while grounded, easing its speed toward a value derived from horizontal velocity. The
 * jump and fall clips play on the matching Runner callbacks. A mirrored face is shown while the
 * player is a bull rider, or the face is forced, and the player is behind the runner. The face is
 * moved from the head to the head's parent and hidden on death, and reattached on reset. A landing
 * event in the fall clip spawns dust once the runner is dead.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class Cmp_RunnerVisual : Cmp_VisualBase, IAnimEventListener, IRunner
{
    private const string MAIN_TRANSFORM = "runner";
    
    private const string ACTION_JUMP = "jump";
    private const string ACTION_RUN1 = "run";
    private const string ACTION_RUN2 = "run2";
    private const string ACTION_RUN3 = "run3";
    private const string ACTION_DIE = "fall";
    
    private const string EVENT_LANDGROUND = "landground";
    
    private const float ANIMATION_SPEED_ADDITIONAL = 0.35f;
    
    /// <summary>
    /// Half of 1/5.6, so an x velocity of 5.6 adds 0.5 to the animation speed.
    /// </summary>
    private const float DIV_5_6_MULT_HALF = 1.0f/5.6f * 0.5f;
    
    private GameInfo gameInfo;
    
    private Runner runner;
    private ModelSheme runnerModel;
    private Transform head;
    private Transform face;
    private Rigidbody selfRigidBody;
    private MeshFilter faceMeshFilter;
    private Mesh faceMesh;
    
    private bool isJump;
    
    private string runAction = ACTION_RUN1;
    
    /// <summary>
    /// Face pose relative to the head, restored by SetFaceTranform after the face is reparented or
    /// shown.
    /// </summary>
    private Vector3 faceLocalPosition = new Vector3(0.1901348f, 0.5450265f, -0.5139346f);
    private Quaternion faceLocalRotation = Quaternion2DHelper.RotationWithDegrees(357.7f);
    
    private void SetRunAnimation()
    {
        // Splits into three roughly equal bands. A value of 0.2 gives run; 0.5 gives 0.167 after
        // subtraction, which is not above 0.333, so run2; 0.8 gives run3.
        float value = Random.value;
        if (value > 0.333333f)
        {
            if (value - 0.333333f > 0.3333333f)
            {
                runAction = ACTION_RUN3;
            }
            else
            {
                runAction = ACTION_RUN2;
            }
        }
        else
        {
            runAction = ACTION_RUN1;
        }
    }

    private void SetFaceTranform()
    {
        face.localPosition = faceLocalPosition;
        face.localRotation = faceLocalRotation;
    }
    
    private void ResetFace()
    {
        head.localScale = Vector3.one;
        // Moves the face back under the head after a death detached it, then restores its pose.
        face.parent = head;
        SetFaceTranform();
    }
    
    private void SetDeadFace()
    {
        // Detaches the face from the head and hides it; ResetFace on the next initialization
        // reattaches it.
        face.parent = head.parent;
        face.localScale = Vector3.one;
        face.gameObject.active = false;
        head.localScale = Vector3.one;
    }

    private void ShowCrazyFace()
    {
        // A negative x scale mirrors the head. The face pose and scale are reset and the mesh
        // saved at first initialization is put back.
        head.localScale = new Vector3(-1, 1, 1);
        face.gameObject.active = true;
        SetFaceTranform();
        face.localScale = Vector3.one;
        
        faceMeshFilter.mesh = faceMesh;        
    }

    private void HideCrazyFace()
    {
        head.localScale = Vector3.one;
        face.gameObject.active = false;
    }
    
    private bool forceCrazyFace;
    public void SetCrazyFace(bool crazyFace)
    {
        forceCrazyFace = crazyFace;
    }
    
    //----------------------------------------------
    //  Component Methods
    //----------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        if (firstInit)
        {
            selfTransform = transform;
            runner = playObject as Runner;
            selfRigidBody = runner.rigidbody;
            // Registers the landing event on the fall clip so that AnimEvent receives it.
            runnerModel = selfTransform.FindChild(MAIN_TRANSFORM).GetComponent<ModelSheme>();
            runnerModel.SetCurAnimSpeed(1);
            runnerModel.AddEvent(EVENT_LANDGROUND, ACTION_DIE, this);

            Transform[] objects = runnerModel.GetNamedObjects();
            
            // Decides the head by name among the first two named objects; the other one is taken
            // as the face.
            if (objects[0].name == "head")
            {
                head        = objects[0];
                face        = objects[1];
            }
            else
            {
                head        = objects[1];
                face        = objects[0];
            }
            
            faceMeshFilter = face.GetComponent<MeshFilter>();
            // Keeps the face's starting mesh so ShowCrazyFace can reassign it.
            faceMesh = faceMeshFilter.mesh;
            
            gameInfo = GameInfo.GetInstance();
        }

        // Clears the forced face and reattaches the face to the head after any earlier death.
        forceCrazyFace = false;
        ResetFace();
        
        runner.AddListener(this);
        
        SetRunAnimation();
    }
    
    private void AnimateCrazyFace()
    {
        PlayObject player = gameInfo.Player;
        
        // Requires the player to be to the left of this runner as well as one of the two face
        // conditions.
        if ((player is PlayerBullRider || forceCrazyFace) && (player.PlayTransform.position.x < selfTransform.position.x))
        {
            ShowCrazyFace();
        }
        else
        {
            HideCrazyFace();
        }
    }

    private void UpdateAnimationSpeed()
    {
        float currSpeed = runnerModel.GetCurAnimSpeed();
        // The target is 0.35 + vx/11.2, so vx 5.6 gives 0.85. The speed moves deltaTime/4 of the
        // way there each frame.
        float newSpeed = ANIMATION_SPEED_ADDITIONAL + selfRigidBody.velocity.x * DIV_5_6_MULT_HALF;
        runnerModel.SetCurAnimSpeed(currSpeed + (newSpeed - currSpeed) * Time.deltaTime * 0.25f);
    }
    
    private void UpdateRunAnimation()
    {
        if (!runnerModel.IsPlaying(runAction))
        {
            runnerModel.Play(runAction);
        }
    }
    
    //----------------------------------------------
    //  Runner Methods
    //----------------------------------------------

    public void Run()
    {
        // Skips run updates while jumping; LandGround clears the flag.
        if (!isJump)
        {
            UpdateRunAnimation();
            UpdateAnimationSpeed();
            AnimateCrazyFace();
        }
    }

    public void Jump()
    {
        // The speed read before Play is applied again afterward, so the jump clip runs at the
        // current run speed.
        float currSpeed = runnerModel.GetCurAnimSpeed();
        runnerModel.Play(ACTION_JUMP);
        runnerModel.SetCurAnimSpeed(currSpeed);
        
        HideCrazyFace();
        
        isJump = true;
    }
    
    public void Die()
    {
        SetDeadFace();
        
        // The rotation is cleared and the fall clip plays at speed 1, regardless of the run speed.
        selfTransform.rotation = Quaternion.identity;
        runnerModel.Play(ACTION_DIE);
        runnerModel.SetCurAnimSpeed(1);
        SetDeadLayer();
    }

    public void LandGround()
    {
        // On landing the speed is set straight to the target instead of being eased.
        runnerModel.SetCurAnimSpeed(ANIMATION_SPEED_ADDITIONAL + (selfRigidBody.velocity.x * DIV_5_6_MULT_HALF));
        isJump = false;
    }

    public void FallOnGround()
    {
        
    }

    public void ShowDust()
    {
        Vector3 localPosition = selfTransform.position;
        localPosition.x += 2;
        // Dust is placed 2 units ahead of the runner and 0.4 above the ground height.
        localPosition.y = Ground.GetInstance().GetHeighGround() + 0.4f;
        
        EffectManager.Instance.SpawDustSplash(localPosition, 0.017f);
    }
    
    //----------------------------------------------
    //  IAnimEventListener Methods
    //----------------------------------------------

    public void AnimEvent(string eventName, ModelSheme mdScheme)
    {
        // The landing event also fires for the fall clip, but dust appears only for a dead runner.
        if (eventName == EVENT_LANDGROUND && runner.IsDead())
        {
            ShowDust();            
        }
    }

    public void AnimCycleEvent(string animName, ModelSheme mdScheme)
    {
        
    }
}
