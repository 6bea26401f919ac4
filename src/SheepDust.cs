/*
 * Scales and fades the sprite along two curves sampled at time over animationTime, then destroys
 * the object on the first frame that time reaches animationTime, after applying that frame's
 * values.
 */
using UnityEngine;

public class SheepDust : MonoBehaviour {

	[SerializeField]
	private float animationTime = 1f;

	[SerializeField]
	private float scale = 1f;

	[SerializeField]
	private AnimationCurve curveScale;

	[SerializeField]
	private AnimationCurve curveAlpha;

	private float time;

	private exSprite sprite;

	void Awake () {
		sprite = GetComponent<exSprite>();
	}

	void LateUpdate () {
		if(sprite != null){
			float t = time/animationTime;
			float sc = curveScale.Evaluate(t) * scale;
			sprite.scale = new Vector2(sc, sc);
			sprite.color = new Color(1f, 1f, 1f, curveAlpha.Evaluate(t));
		}
		if(time >= animationTime){
			Destroy(gameObject);
		}
		time += Time.deltaTime;
	}
}
