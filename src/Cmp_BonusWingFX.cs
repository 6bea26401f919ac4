/*
 * Short-lived wing flash effect that destroys itself after animationTime. Each LateUpdate fades
 * its sprite alpha and slows its spin as the remaining-time fraction drops from 1 toward 0.
 */
using UnityEngine;

public class Cmp_BonusWingFX : MonoBehaviour
{
	[SerializeField]
	private float animationTime = 1f;

	[SerializeField]
	private exSprite selfSprite;

	private float time;

	private float rotationVelocity;

	private void Awake()
	{
		time = animationTime;
		Object.Destroy(gameObject, animationTime);
	}

	private void LateUpdate()
	{
		float progress = time / animationTime;
		transform.Rotate(0, 0, rotationVelocity * Time.deltaTime * progress);
		selfSprite.color = new Color(1, 1, 1, progress);
		time -= Time.deltaTime;
	}

	public void SetRotationVelocity(float rotVel)
	{
		rotationVelocity = rotVel;
	}

	public void SetLeft()
	{
		// Mirrors the sprite horizontally by negating both offset x and scale x.
		selfSprite.offset = new Vector2(-selfSprite.offset.x, selfSprite.offset.y);
		selfSprite.scale = new Vector2(-selfSprite.scale.x, selfSprite.scale.y);
	}
}
