/*
 * A large obstacle built from a main body and extra rigid bodies joined to it by fixed joints
 * created in InitializeComplete. Initialize caches layers and the extra parts' starting local
 * poses on first use. On reuse it undoes a previous death, removes old joints and freezes the main
 * body completely. The joints destroyed in Initialize are only rebuilt by InitializeComplete, so
 * the parts are unjoined between the two calls. Die works once per activation: it moves the parts
 * to dead layers, drops the joints, lets the main body spin about Z and throws each extra part
 * outward.
 */
using UnityEngine;

public class BigBarrier : PlayObject
{
    [SerializeField]
    GameObject[] additionalColliders;
    [SerializeField]
    Rigidbody[] additionalBodies;
    FixedJoint[] additionalJoints;
    Vector3[] additionalPositions;
    Quaternion[] additionalRotations;

    [SerializeField]
    Rigidbody bodyConnectToJoints;

    int liveLayer;
    int deadLayer;
    int deadBarrierLayer;
    bool handsDropped;

    public override string GetKeyName()
    {
        return "_obstacles/Barrier_big";
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            liveLayer = LayerMask.NameToLayer("BigBarrier");
            deadLayer = LayerMask.NameToLayer("TransparentFX");
            deadBarrierLayer = LayerMask.NameToLayer("DeadBarrier");
            go = gameObject;
            // The pose arrays are sized to additionalBodies, so later loops can index both with
            // the same i.
            if (additionalBodies != null)
            {
                additionalPositions = new Vector3[additionalBodies.Length];
                additionalRotations = new Quaternion[additionalBodies.Length];
                for (int i = 0; i < additionalBodies.Length; i++)
                {
                    additionalPositions[i] = additionalBodies[i].transform.localPosition;
                    additionalRotations[i] = additionalBodies[i].transform.localRotation;
                }
            }
        }

        SetLayer(liveLayer);
        SetLayerAdd(liveLayer);
        // Die raised the masses 100 times and sent the extra parts flying; a reused barrier gets
        // its own masses back and its parts where they were at first init.
        if (handsDropped)
        {
            bodyConnectToJoints.mass /= 100f;
            if (additionalBodies != null)
            {
                for (int i = 0; i < additionalBodies.Length; i++)
                {
                    additionalBodies[i].mass /= 100f;
                    additionalBodies[i].transform.localPosition = additionalPositions[i];
                    additionalBodies[i].transform.localRotation = additionalRotations[i];
                }
            }
        }
        // Set false on every activation, so the mass division above happens only after a Die.
        handsDropped = false;


        if (additionalJoints != null)
        {
            foreach (FixedJoint joint in additionalJoints)
            {
                // Joints already destroyed by Die compare equal to null in Unity and are skipped
                // here.
                if (joint != null)
                {
                    Destroy(joint);
                }
            }
        }

        // A live barrier cannot move or turn at all; Die loosens this.
        bodyConnectToJoints.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    }
    GameObject go;
    
    public override void InitializeComplete()
    {
        base.InitializeComplete();
        if (additionalBodies != null)
        {
            additionalJoints = new FixedJoint[additionalBodies.Length];

            for (int i = 0; i < additionalJoints.Length; i++)
            {
                additionalJoints[i] = additionalBodies[i].gameObject.AddComponent<FixedJoint>();
                additionalJoints[i].connectedBody = bodyConnectToJoints;
                additionalBodies[i].Sleep();
            }
        }
        bodyConnectToJoints.Sleep();
    }

    /// <summary>
    /// Takes a layer index as returned by NameToLayer and applies it to each collider object and
    /// its direct children only, not deeper descendants.
    /// </summary>
    void SetLayerAdd(int layerMask)
    {
        if (additionalColliders != null)
        {
            foreach (GameObject go in this.additionalColliders)
            {
                go.layer = layerMask;
                foreach (Transform child in go.transform)
                {
                    child.gameObject.layer = layerMask;
                }
            }
        }
    }

    public void Die()
    {
        // The guard matters because masses are multiplied here and Initialize divides them only
        // once; a second Die would leave them 100 times too heavy after reuse.
        if (handsDropped)
        {
            return;
        }
        handsDropped = true;
        // The main object and the extra colliders go to different layers once dead.
        SetLayer(deadLayer);
        SetLayerAdd(deadBarrierLayer);
        if (additionalJoints != null)
        {
            foreach (FixedJoint joint in additionalJoints)
            {
                Destroy(joint);
            }
        }

        // X/Y movement and Z rotation are released so the main body can fall and tip.
        bodyConnectToJoints.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
        bodyConnectToJoints.angularVelocity = new Vector3(0.0f, 0.0f, -5f);
        bodyConnectToJoints.mass *= 100f;


        if (additionalBodies != null)
        {
            foreach (Rigidbody body in additionalBodies)
            {
                body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
                body.WakeUp();
                // Each part flies along its local offset scaled by 2–3: an offset (1, 0.5, 0) with
                // Random.value 0.5 gives velocity (2.5, 1.25, 0).
                body.velocity = body.transform.localPosition * (2f + Random.value);
                // The spin is (r1 − 0.5)·(2 + r2), so it lies between -1.5 and 1.5 rad/s.
                body.angularVelocity = new Vector3(0.0f, 0.0f, (Random.value - 0.5f) * (2f + Random.value));
                body.mass *= 100f;
            }
        }
    }
}
