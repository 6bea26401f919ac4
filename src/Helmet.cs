/*
 * Helmet play object that stops its rigidbody and sets a fixed spin on each initialization, and
 * passes ground landing and ground contact events on to registered IHelmet listeners. Initialize
 * replaces the listener list with an empty one, so listeners must register again after every
 * initialization. AddListener needs Initialize to have run first, because the list is created
 * there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helmet : PlayObject {

    public override string GetKeyName() {
        return "_other/Helmet";
    }

    public void AddListener( IHelmet listener ) {
        this.listeners.Add(listener);
    }

    private List<IHelmet> listeners;

    public override void Initialize(bool firstInit) {
        this.rigidbody.velocity = Vector3.zero;
		this.rigidbody.angularVelocity = new Vector3(0,0,-10);
        this.rigidbody.mass = 10;
        this.listeners = new List<IHelmet>();
    }

    public override void Deactivate() {
        this.rigidbody.Sleep();
    }

    public void LandGround() {
        foreach( IHelmet listener in this.listeners ) {
            listener.LandGround();
        }
    }

    public void OnStayGround() {
        foreach (IHelmet listener in this.listeners) {
            listener.OnStayGround();
        }
    }

}
