/*
 * Registers itself as a listener on the same object's PlayerFall. It prints a short log line for
 * MoveStart, MoveEnd and End; LandGround does nothing.
 */
using UnityEngine;

public class Cmp_PlayerFallVisual : Cmp_VisualBase, IPlayerFall
{
    public override void Initialize(bool firstInit)
    { 
        base.Initialize(firstInit);

        PlayerFall playerFall = playObject.GetComponent<PlayerFall>();
        playerFall.AddListener(this);
    }

    public void MoveStart()
    {
        print("start");
    }

    public void MoveEnd()
    {
        print("end");
    }

    public void End()
    {
        print("end2");
    }

    public void LandGround()
    {
    }
}
