/*
 * Animates one cloak sprite that falls away from the player. Set places it and starts a given
 * animation at a given time. It also takes 0.9 times the player's speed as its drift and the speed
 * coefficient as extra fall speed. Update drops it to a floor and slows its drift. While falling
 * it tilts toward its direction of travel; on the floor it levels out and stops the sprite.
 */
using UnityEngine;

public class LostCloak : MonoBehaviour
{
    private const float gravityY = -3f;
    [SerializeField]
    private exSpriteAnimation sprite;

    private Transform t;
    private float groundY;
    private float velocityX;

    private float coef = 1f;

    private static LostCloak instance = null;
    public static LostCloak Instance  
    {
        get 
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        t = transform;
        // Moves the cloak 1000 units along each axis, away from the play area, until Set places
        // it.
        t.Translate(-1000,-1000,-1000);
        groundY = Ground.GetInstance().GetHeighGround() + 0.5f;
    }

    void Update()
    {
        Vector3 newPos = t.position;
        // Falls at 3 * (1 + coef) units per second, e.g. 6 at coefficient 1, clamped to groundY.
        // Drift decays about 4% per frame at deltaTime 0.02 and moves x only while airborne.
        newPos.y = Mathf.Max(newPos.y + Time.deltaTime * gravityY * (1f + coef), groundY);
        velocityX = velocityX * (1.0f - Time.deltaTime * 2f);
        newPos.x += newPos.y != groundY ? velocityX * Time.deltaTime : 0f;
        t.position = newPos;;

        Quaternion newRot = t.rotation;
        if(newPos.y != groundY)
        {
            // The target angle is atan2(-3, velocityX), e.g. about -16.7 degrees at velocityX 10.
            newRot = Quaternion.Lerp(newRot, Quaternion2DHelper.RotationWithRadians(Mathf.Atan2(gravityY, velocityX)), Time.deltaTime * 5f);
        }
        else
        {
            newRot = Quaternion.Lerp(newRot, Quaternion.identity, Time.deltaTime * 5f);
            sprite.Stop();
        }
        t.rotation = newRot;
    }

    public void Set(string anim, Quaternion rotation, Vector3 position, float time)
    {
        t.rotation = rotation;
        t.position = position;
        sprite.Play(anim);
        sprite.GetCurrentAnimation().time = time;
        coef = PlayerVelocityInfo.Instance.VelocityCoef;
        velocityX = PlayerVelocityInfo.Instance.GetVelocity() * 0.9f;
    }
}
