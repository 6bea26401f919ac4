/*
 * Plays a looping sprite animation on the attached exSprite. Two parallel arrays give each frame's
 * sprite name and its hold time. Update steps through them only while the sprite component is
 * enabled, and the Animate property switches that on or off.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour
{
    private string[] animSpritesName = new string[]{
        "button_animation_1",
        "button_animation_2",
        "button_animation_3",
        "button_animation_4",
        "button_animation_5",
        "a0pixel",
        "button_animation_5",
        "button_animation_4",
        "button_animation_3",
        "button_animation_2",
        "button_animation_1",
        "a0pixel",
    };

    /// <summary>
    /// Hold times are in animation units and are divided by speed in real time: at speed 4, 0.167
    /// lasts about 0.042 s and the final 16 lasts about 4 s.
    /// </summary>
    private float[] animSpritesTime = new float[]{
        0.167f,
        0.167f,
        0.167f,
        0.167f,
        0.167f,
        0.583f,
        0.167f,
        0.167f,
        0.167f,
        0.167f,
        0.167f,
        16f, 
    };

    private float animTime = 0;
    private int index = 0;

    private exSprite anim = null;

    public bool Animate {
        get {
            return anim.enabled;
        }
        set {
            if (anim == null) {
                anim = transform.GetComponent<exSprite>();
            }
            if (anim != null) {
                anim.enabled = value;
            }
        }
    }

    private float speed = 4f;

    void Awake()
    {
        anim = GetComponent<exSprite>();
    }

    void Update()
    {
        if (anim.enabled) {
            // When the game is paused (timeScale 0) it uses fixedDeltaTime, so the button keeps
            // animating.
            animTime += (Time.timeScale == 0 ? Time.fixedDeltaTime : Time.deltaTime) * speed;
            if (animTime >= animSpritesTime[index]) {
                index++;
                if (index == animSpritesTime.Length) {
                    index = 0;
                }
                anim.SetSprite(anim.atlas, anim.atlas.GetIndexByName(animSpritesName[index]), false);
                anim.ForceUpdateMesh(anim.GetComponent<MeshFilter>().sharedMesh);
                // Any time past the threshold is dropped rather than carried into the next frame.
                animTime = 0;
            }
        }
    }
}
