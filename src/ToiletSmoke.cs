/*
 * Starts the assigned animation's default clip and jumps it to half its length on the first frame.
 */
using UnityEngine;

public class ToiletSmoke : MonoBehaviour
{
	[SerializeField]private exSpriteAnimation anim;

	// Use this for initialization
	void Start ()
    {
        anim.PlayDefault();
        anim.GetCurrentAnimation().time = anim.GetCurrentAnimation().length * 0.5f;
	}
}
