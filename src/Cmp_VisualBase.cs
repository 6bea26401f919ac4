/*
 * Switches an object's drawing layer between a live and a dead layer through DrawingOrder,
 * tracking which one is current. Reset, which Initialize calls, applies the default state
 * unconditionally. SetLiveLayer and SetDeadLayer act only on a real change, and only when
 * canBeLive or canBeDead allows it. Every call relies on the transform cached in Awake.
 */
using UnityEngine;

public class Cmp_VisualBase : ComponentBase {
    
    [SerializeField]
    private bool canBeLive = true;
    [SerializeField]
    private bool canBeDead = true;

    [SerializeField]
    private bool defaultIsLive = true;
    private bool live = true;
    
    [SerializeField]
    private int liveLayer;
    [SerializeField]
    private int deadLayer;

    [SerializeField]
    private bool isometry;

    protected Transform selfTransform;
    
    protected virtual void Awake() {
        selfTransform = this.transform;
    }

    public void Reset() {
        this.live = this.defaultIsLive;
        DrawingOrder.SetLayer(selfTransform, this.live ? this.liveLayer : this.deadLayer, this.live, this.isometry);
    }

    public override void Initialize(bool firstInit = false) {
        this.Reset();
    }

    protected void SetLiveLayer() {
        if (this.canBeLive && this.live == false) {
            this.live = true;
            DrawingOrder.SetLayer(selfTransform, this.liveLayer, this.live, this.isometry);    
        }
    }

    protected void SetDeadLayer() {
        if (this.canBeDead && this.live == true) {
            this.live = false;
            DrawingOrder.SetLayer(selfTransform, this.deadLayer, this.live, this.isometry);    
        }
    }
}
