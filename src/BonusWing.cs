/*
 * Flaps a sprite by rotating it between 35 and -22 degrees and mirrors the angle when the sprite's
 * x scale is not positive. DeltaAngle reports the change in Z rotation since the previous
 * LateUpdate, per second.
 */
using UnityEngine;

public class BonusWing : MonoBehaviour
{
    exSprite sprite;
    float[] angles = new float[] {35.0f, -22.0f};
    float[] times = new float[] {0.15f, 0.075f};
    float animateTime = 0.0f;
    bool animateUp = true;
    float speed = 0.9f;
    float oldAngle;

    public void SetAlpha(float alpha)
    {
        sprite.color = new Color(1f, 1f, 1f, alpha);
    }

    void Awake()
    {
        sprite = GetComponent<exSprite>();
    }

    void LateUpdate()
    {
        animateTime += Time.deltaTime * speed;
        int i = animateUp ? 1 : 0;
        int j = 1 - i;
        // With animateUp, i=1 and j=0, so it swings from -22 to 35 over 0.15/0.9 ≈ 0.17 s.
        // Otherwise it swings back from 35 to -22 over 0.075/0.9 ≈ 0.08 s; Lerp clamps at the end.
        float angle = Mathf.Lerp(angles[i], angles[j], animateTime / times[j]);
        if (animateTime >= times[j])
        {
            animateTime = 0.0f;
            animateUp = !animateUp;
        }
        oldAngle = transform.rotation.eulerAngles.z;
        transform.rotation = Quaternion2DHelper.RotationWithDegrees(sprite.scale.x > 0.0f ? angle : -angle);
    }

    public float DeltaAngle
    {
        get
        {
            // A zero frame time divides by 1 to avoid dividing by zero.
            return (transform.rotation.eulerAngles.z - oldAngle) / (Time.deltaTime != 0.0f ? Time.deltaTime : 1.0f);
        }
    }
}
