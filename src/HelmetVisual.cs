/*
 * Spawns helmet dust as an IHelmet listener: a splash on landing and a stream of dust clouds while
 * the helmet touches ground. It registers with the Helmet on each Initialize, which matters
 * because the Helmet rebuilds its listener list at that point. Splashes come at most once per
 * DUST_TIME (0.09 seconds), and cloud frequency and size grow with horizontal speed.
 */
using UnityEngine;

public class HelmetVisual : Cmp_VisualBase, IHelmet {

    private const float DUST_TIME = 0.09f;
    private const float DEFAULT_SPEED = 10f;

    private Helmet helmet;

    private float time;
    private float splashTime;

    private Rigidbody body;

	public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);
        this.helmet = this.playObject.GetComponent<Helmet>();
		this.helmet.AddListener( this );
        this.selfTransform = this.transform;

        this.time = 0;
        this.body = this.playObject.rigidbody;
        this.splashTime = Time.time;
    }

    public void LandGround() {
        if (this.splashTime + DUST_TIME < Time.time)
        {
            // Both helmet checks read the parent's rigidbody, so this object needs a parent with a
            // Rigidbody. A splash also needs an upward speed above 1.5.
            if (this.transform.parent.rigidbody.velocity.y > 1.5f)
            {
                Vector3 position = this.selfTransform.position;
                position.y -= 0.06f;
                EffectManager.Instance.SpawDustSplash(position, 0.009f, null, true);
                this.splashTime = Time.time;
            }
        }
    }

    public void OnStayGround() {
        float speed = Mathf.Abs(this.body.velocity.x);
        float rate = 0f;
        if (speed > DEFAULT_SPEED) {
            rate = 1f;
        } else {
            rate = speed / DEFAULT_SPEED;
        }

        // At speed 5, rate is 0.5 and the interval is 0.09 / 0.525, about 0.17 s. At rest it is
        // 0.09 / 0.025 = 3.6 s, and at speed 10 or more it is about 0.088 s. The added 0.025 keeps
        // the divisor above zero.
        float dustInterval = DUST_TIME / (rate + 0.025f);
        
        if (this.time + dustInterval < Time.time) {
            if (Mathf.Abs(this.transform.parent.rigidbody.velocity.y) > 0.5f ) {
                Vector3 position = this.selfTransform.position;
                position.y = Ground.GetInstance().GetHeighGround() + 0.1f;
                position.x -= 0.5f;
                position.z = 11;
                // Cloud scale runs from 0.0012 at rest to 0.0072 at full rate. The position is set
                // again on the returned transform only when one comes back.
                Transform t = EffectManager.Instance.SpawDustCloud(position, 0.006f * ( rate + 0.2f ), null);
                if (t != null) {
                    t.position = position;
                }
                this.time = Time.time;
            }
        }
    }
}
