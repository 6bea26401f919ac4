/*
 * Sets up a powerlifter obstacle. Each Initialize snaps it to a fixed height and creates a fresh
 * stick above it and two bags HALF_WIDTH to either side through PlayObjectStorage. Die takes
 * effect once per Initialize: it drops the bags outward, kills the stick, moves the stick and the
 * body to other layers, and notifies listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerLifter : PlayObject {
    const float HEIGHT = 2.70f;                 // object height
    const float HALF_HEIGHT = HEIGHT / 2.0f;    // half ...
    const float WIDTH = 6.0f;                   // width
    const float HALF_WIDTH = WIDTH / 2.0f;      // half width
    const float POWERLIFTER_Y = 3.04998f;

    bool died;
    PowerLifterBag[] bag = new PowerLifterBag[2];    // left and right bags
    PowerLifterStick stick;

    PlayObjectStorage storage;

    Transform selfTransform;
    Rigidbody selfRigidBody;

    int layerPowerlifter;
    int layerCasper;
    int layerDefault;

    List<IPowerLifter> m_listeners = new List<IPowerLifter>();

    // access to components
    public PowerLifterStick Stick { get { return stick; } }
    public PowerLifterBag   LeftBag { get { return bag[0]; } }
    public PowerLifterBag   RightBag { get { return bag[1]; } }

    public override string GetKeyName() {
        return "_obstacles/PowerLifter";
    }

    // create stick
    void CreateStick(Vector3 pos) {
        stick = (PowerLifterStick)storage.CreatePlayObjectByName("_other/PowerLifterStick", pos, Quaternion.identity);
        stick.SetPowerLifter(this);
    }

    // create bags
    PowerLifterBag CreateBag(Vector3 pos) {
        PowerLifterBag bag = (PowerLifterBag)storage.CreatePlayObjectByName("_other/PowerLifterBag", pos, Quaternion.identity);
        bag.SetPowerLifter(this);
        return bag;
    }

    public override void Initialize(bool firstInit) {
        if (firstInit) {
            layerPowerlifter = LayerMask.NameToLayer("_obstacles/PowerLifter");
            layerCasper = LayerMask.NameToLayer("Casper");
            layerDefault = LayerMask.NameToLayer("Default");

            selfTransform = PlayTransform;
            selfRigidBody = rigidbody;
            storage = PlayObjectStorage.GetInstance();
        }

        SetLayer(layerPowerlifter);

        // create objects
        died = false;
        Vector3 pos = selfTransform.position;
        pos.y = POWERLIFTER_Y;
        selfTransform.position = pos;
        // The stick and bags are centred HALF_HEIGHT above the snapped y: 3.04998 + 1.35 =
        // 4.39998.
        pos.y += HALF_HEIGHT;

        CreateStick(pos);

        // left back
        pos.x -= HALF_WIDTH;
        // A body centred at x 10 puts the left bag at 7.
        bag[0] = CreateBag(pos);

        // right bag
        pos.x += WIDTH;
        // pos.x is already 3 left of centre, so adding the full width puts the right bag at 13 for
        // a centre of 10.
        bag[1] = CreateBag(pos);

        selfRigidBody.WakeUp();
    }

    public void AddListener(IPowerLifter listener) {
        m_listeners.Add(listener);
    }

    public bool IsAlive() {
        return !died;
    }

    // PowerLifter dies
    public void Die() {
        // The flag makes repeat calls from collisions and KillPlayObject do nothing, so GameInfo
        // counts each death once. Initialize resets it.
        if (died)
            return;

        died = true;
        GameInfo.GetInstance().AddDeadPowerLifter(1);

        // The left and right bags receive opposite values, -2.0 and 2.0.
        bag[0].Drop(-2.0f);
        bag[1].Drop(2.0f);
        // The stick is moved to the Casper layer and the body back to Default after the stick
        // dies.
        stick.Die();

        // stick fall off
        stick.SetLayer(layerCasper);
        SetLayer(layerDefault);

        foreach (var listener in m_listeners)
            listener.Die();
    }

    public override void KillPlayObject() {
        // Removing the object also counts as a death, unless the lifter has already died.
        base.KillPlayObject();
        Die();
    }

    public void Hide() {
        storage.DeactivatePlayObject(this);
    }
}
