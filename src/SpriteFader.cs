/*
 * Fades a sprite by a curve and blends its scale from scale.xy to scale.zw over a random lifetime,
 * then destroys it.
 */
using System;
using UnityEngine;


	[RequireComponent(typeof(exSprite))]
	public class SpriteFader: MonoBehaviour{

	[SerializeField]
	private Vector2 lifeTime;

	private float life;
	
	[SerializeField]
	private AnimationCurve fade;

	[SerializeField]
	private Vector4 scale;

	[SerializeField]
	private AnimationCurve size;

	[SerializeField]
	private Color clr;

	private exSprite sp;
	
	private float elapsedTime;

	private void Start(){
		sp = GetComponent<exSprite>();

		elapsedTime = 0f;

		Vector2 spriteScale = sp.scale;

		// Both sizes take the sprite's own scale per axis, then each of the four parts gets its
		// own random factor from 1 to 3.
		for(int i = 0; i < 2; i++){
			scale[i] *= spriteScale[i];
			scale[i+2] *= spriteScale[i];
		}

		for(int i = 0; i < 4; i++)
			scale[i] *= Mathf.Lerp(1f, 3f, UnityEngine.Random.value);

		// With lifeTime.x of 2, life falls between 1 and 4 seconds.
		life = lifeTime.x * Mathf.Lerp(.5f, 2f, UnityEngine.Random.value);
	}

	
	private void Update(){
		// elapsedTime runs from 0 to 1 over life seconds.
		elapsedTime += Time.deltaTime / life;
		if(elapsedTime > 1f){
			Destroy(gameObject);
		}
		UpdateColor();
		UpdateSize();
	}
	
	private void UpdateColor(){
		float alpha = fade.Evaluate(elapsedTime);
		sp.color = new Color(clr.r, clr.g, clr.b, alpha);
	}
	
	private void UpdateSize(){
		float t = size.Evaluate(elapsedTime);
		sp.scale = Vector2.Lerp(new Vector2(scale.x, scale.y), new Vector2(scale.z, scale.w), t);
	}
}
