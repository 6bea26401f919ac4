/*
 * Every late frame, moves this object to the target's position plus Delta and clears its rotation.
 */
using UnityEngine;

public class Cmp_Follower : MonoBehaviour
{
    public Transform ObjectToFollow { get; set; }
    public Vector3 Delta { get; set; }

    void LateUpdate()
    {
        transform.position = ObjectToFollow.position + Delta;
        transform.rotation = Quaternion.identity;
    }
}
