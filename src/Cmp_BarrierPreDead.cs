/*
 * Moves its play object to the Shadow layer on each activation. Once the accumulated time reaches
 * workTime (one second by default), it calls End every frame.
 */
using UnityEngine;

public class Cmp_BarrierPreDead : ComponentBase
{
    float time = 0f;
    float workTime = 1f;

    public override void Initialize(bool firstInit)
    {
        playObject.SetLayer(LayerMask.NameToLayer("Shadow"));
    }

    public void SetWorkTime(float time)
    {
        workTime = time;
    }

    void End()
    {

    }

    void Update()
    {
        time += Time.deltaTime;
        if (time >= workTime)
        {
            End();
        }
    }
}
