/*
 * Turns a cloak sprite toward the direction its anchor moved since the previous frame, and once
 * the shared PlayerCloakLife flags report the cloak lost, hands its animation state to LostCloak
 * once and hides itself. Awake registers the object and sets the previous position one unit left
 * of the anchor, so the first frame points roughly rightward.
 */
using UnityEngine;

public class Cmp_Cloak : MonoBehaviour {
    
    private const float RAD2DEG = 180f / Mathf.PI;

    [SerializeField]
    private Transform anchorTransform;

    private Transform t;
    private Vector2 oldPosition;

    void Awake() {
        if (anchorTransform == null) {
            return;
        }

        this.oldPosition = (Vector2)this.anchorTransform.position - new Vector2(1f, 0);
        PlayerCloakLife.AddCloakGameObject(this.gameObject);
        t = this.transform;
    }

    void Update() {
        if (anchorTransform == null) {
            return;
        }

        Vector2 newPosition = this.anchorTransform.position;
        // If the anchor did not move, normalized yields a zero vector and Atan2(0, 0) is 0, so the
        // target becomes 0 degrees.
        Vector2 dPos = (newPosition - this.oldPosition).normalized;
        // Turning is capped at 360 degrees per second and skipped while time is paused, but
        // oldPosition still updates.
        if (Time.deltaTime > 0) {
            t.rotation = Quaternion.RotateTowards(
                t.rotation,
                Quaternion2DHelper.RotationWithDegrees(Mathf.Atan2(dPos.y, dPos.x) * RAD2DEG),
                360 * Time.deltaTime
                );
        }

        this.oldPosition = newPosition;
    }

    void LateUpdate()
    {
        if (PlayerCloakLife.CloakLost)
        {
            if (PlayerCloakLife.CanShowLostCloak)
            {
                exSpriteAnimState state = GetComponent<exSpriteAnimation>().GetCurrentAnimation();
                LostCloak.Instance.Set(state.name, t.rotation, t.position, state.time);

                PlayerCloakLife.CanShowLostCloak = false;
            }
            
            gameObject.active = false;
        }

    }
}
