/*
 * Fades the sprite linearly from opaque to clear over HIDE_TIME, reaching alpha 0.5 at half a
 * second, then destroys its object.
 */
using UnityEngine;

public class DustCloud : MonoBehaviour {
	
	private float time;
	private exSprite sprite;
	
	private const float HIDE_TIME = 1.0f;
	
	private Color color = new Color(1f, 1f, 1f, 1f);
	
	void Awake()
	{
		sprite = GetComponent<exSprite>();
	}
	
	void Update () 
	{
		time += Time.deltaTime;
		if (time > HIDE_TIME)
		{
			Destroy(gameObject);
			return;
		}
		
		color.a = 1f - time / HIDE_TIME;
		sprite.color = color;
	}
}
