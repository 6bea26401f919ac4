/*
 * Animates the cloak's sprites each frame. The body wobbles on a randomly phased circular path,
 * the middle sprite shears, and the side and body transforms rotate to follow their
 * Cmp_CloakWeight pendulums.
 */
using System;
using UnityEngine;

public class Cmp_BonusCloakVisual : ComponentBase
{
	[SerializeField]
	private Transform body;

	[SerializeField]
	private Transform middleTransform;

	[SerializeField]
	private Transform leftTransform;

	[SerializeField]
	private Transform rightTransform;

	[SerializeField]
	private exSprite middleSprite;

	[SerializeField]
	private exSprite leftSprite;

	[SerializeField]
	private exSprite rightSprite;

	[SerializeField]
	private Cmp_CloakWeight middleWeight;

	[SerializeField]
	private Cmp_CloakWeight leftWeight;

	[SerializeField]
	private Cmp_CloakWeight rightWeight;

	private Vector3 oldPos;

	private float spriteRotationAngle;

	private float spriteAnimation;

	private float spriteAnimationDelta;

	public override void Initialize(bool firstInit)
	{
		// Начальная инициализация для овечьей анимации
		oldPos = body.localPosition;
		// A random starting phase, speed and direction, and rotation angle give each cloak its own
		// wobble.
		spriteAnimation = UnityEngine.Random.Range(-90f, 90f);
		spriteAnimationDelta = UnityEngine.Random.Range(-1f, 1f);
		spriteRotationAngle = UnityEngine.Random.Range(-180f, 180f);
	}

	private void Update()
	{
		// замаранные для анимации овцы
		{
			// spriteAnimation moves at up to 70 degrees per second and reverses once it passes 90
			// or -90, so it swings back and forth across that range.
			spriteAnimation += Time.deltaTime * 70f * spriteAnimationDelta;
			if (spriteAnimationDelta > 0f)
			{
				if (spriteAnimation > 90f)
				{
					spriteAnimationDelta = -spriteAnimationDelta;
				}
			}
			else if (spriteAnimation < -90f)
			{
				spriteAnimationDelta = -spriteAnimationDelta;
			}
			// The offset is a unit up vector, rotated by an angle that advances 160 times smoothed
			// delta time and timeScale, and scaled by the sine of spriteAnimation times 0.5, so
			// its length never exceeds 0.5.
			body.localPosition  =  Matrix4x4.TRS(Vector3.zero, Quaternion2DHelper.RotationWithDegrees(spriteRotationAngle += Time.smoothDeltaTime * Time.timeScale * 160f), Vector3.one).MultiplyVector(new Vector3(0f, 1f, 0f))
								* Mathf.Sin(spriteAnimation / 180 *(float)(Math.PI))
								* 0.5f;
		}
		Vector3 bodyPosition = body.localPosition;
		middleSprite.shear = new Vector2(middleWeight.DeltaX * 0.9f, 0f);
		leftTransform.localRotation = Quaternion2DHelper.RotationWithDegrees(leftWeight.Angle);
		rightTransform.localRotation = Quaternion2DHelper.RotationWithDegrees(rightWeight.Angle);
		body.localRotation = Quaternion2DHelper.RotationWithDegrees(middleWeight.Angle);
		oldPos += (bodyPosition - oldPos) * Time.deltaTime * 10f;
	}
}
