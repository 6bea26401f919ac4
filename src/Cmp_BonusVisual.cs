/*
 * Drives a bonus pickup's on-screen motion as a listener added to the sibling Bonus. ActivateBonus
 * reparents it under the main camera, and OnUpdate eases it toward a screen slot while Activated.
 * In FlyOut, after a delay, OnUpdate arcs it away and destroys the bonus, using the path and speed
 * that OnDeactivate set. A wobble and tilt is applied to the child sprite on every OnUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Cmp_BonusVisual : Cmp_VisualBase, IBonus
{
	[SerializeField]
	private bool SphericalFlyStyle;
	
	private Bonus bonus;

	[SerializeField]
	private Vector2 screenPosition;

	private Vector2 screenAlterPosition;

	private bool IsAlterScreenPos=false;

	private float totalTime = 0.5f;

	private Vector2 CurrScreenPos;

	private Vector2 startPosition;

	private float time;

	private Vector3 normalScale;

	private float startTime;

	private Vector3 oldSpritePos;

	private Vector3 oldPos;

	private Vector3 newPos;

	private float step;

	private float w= 1f;

	
	
	private float spriteTransformWeight = 1f;
	
	private exSprite sprite;
	
	private List<BonusWing> wings;
	
	private float spriteRotationAngle;
	
	private float spriteAnimation;
	
	private float spriteAnimationDelta;
	
	private float timeBeforeDeavtivateAnimation;
	
	/* SHEEP EFFECTS END */

	/* Time */
	protected float collectedTime;

	public override void Initialize(bool firstInit = false)
	{
		// Outside play mode, initialization stops here and touches no components or cameras.
		if (!Application.isPlaying)
		{
			return;
		}
		base.Initialize(firstInit);

		bonus = transform.GetComponent<Bonus>();
		bonus.AddListener(this);
		timeBeforeDeavtivateAnimation = bonus.TimeBeforeDeavtivateAnimation;

		/* SHEEP EFFECTS */
		sprite = (exSprite) transform.GetChild(0).GetComponent(typeof(exSprite));
		sprite.transform.localScale = Vector3.one;
		// Because the scale was just set to one, normalScale is always Vector3.one.
		normalScale = sprite.transform.localScale;

		wings = new List<BonusWing>();
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			BonusWing w = (BonusWing) transform.GetChild(i).GetComponent(typeof(BonusWing));
			if (w != null)
			{
				wings.Add(w);
			}
		}
		
		IsAlterScreenPos = false;
		CurrScreenPos = screenPosition;
		
		Camera uiCamera = UnityEngine.GameObject.FindGameObjectWithTag("UI_Camera").camera;
		
		
		// The alternate slot lies left of screenPosition by the UI camera's half width plus 1.2:
		// orthographic size 5 and aspect 1.6 give 8, so x 6 becomes -3.2.
		screenAlterPosition.x = screenPosition.x - (uiCamera.orthographicSize * uiCamera.aspect)-1.2f;
		screenAlterPosition.y = 3.5f;
		/* SHEEP EFFECTS END */

		OnDeactivate();
		AnimationReset();
	}
	
	public void AlternatePos()
	{
		IsAlterScreenPos = true;
	}
	public void NormalPos()
	{
		IsAlterScreenPos = false;
		
	}
	
	public void ActivateBonus()
	{
		// From here on, localPosition is relative to the main camera, and AnimateActivated
		// interpolates in that space.
		transform.parent = Camera.mainCamera.transform;
		startPosition = transform.localPosition;
		time = 0f;
		collectedTime = Time.time;

	}

	public void OnDeactivate()
	{
		oldPos = transform.localPosition;
		newPos = new Vector3(oldPos.x + 50f, 4, oldPos.z);
		w = 0f;
		// newPos is 50 units right of oldPos, so the distance is at least 50 and never zero. A
		// velocity of 10 over about 50.16 gives a step of 0.6, so the flight lasts about 1.7
		// seconds.
		step = PlayerVelocityInfo.Instance.GetVelocity()*3/Vector3.Distance(oldPos,newPos);
	}

	public void Pulse()
	{
		Vector3 newScale = normalScale*1.2f;
		newScale.z = 1;

		if ((sprite != null)&&(sprite.transform != null))
		{
			sprite.transform.localScale = newScale;
		}
	}
	
	public void SetNormalScale()
	{
		sprite.transform.localScale = normalScale;
	}

	public void OnUpdate()
	{
		// <<Update CurrPos

		if (IsAlterScreenPos)
		{
			// Each frame closes deltaTime times 5 of the gap, an exponential ease, so switching
			// slots glides rather than jumps.
			CurrScreenPos += (screenAlterPosition-CurrScreenPos)*Time.deltaTime*5;
		}
		else
		{
			CurrScreenPos += (screenPosition-CurrScreenPos)*Time.deltaTime*5;
		}
		//>>
		/* CHECK STATE BEGIN */
		switch (bonus.State)
		{
			case Bonus.States.FlyOut:
			{
				// FlyOut first counts down the delay copied in Initialize, then runs the fly-away
				// animation.
				if (timeBeforeDeavtivateAnimation>0)
				{
					timeBeforeDeavtivateAnimation-=Time.deltaTime;
					
				}
				else
				{
					AnimateDeactivated();
				}
			}
				break;
			case Bonus.States.Activated:
			{
				AnimateActivated();
			}
				break;
		}
		/* CHECK STATE END */

		AnimateSprite();
	}

	
	private void LateUpdate()
	{
		Collider c = transform.GetChild(0).collider;
		if (c is CapsuleCollider)
		{
			Vector3 offset = (c as CapsuleCollider).center;
			offset.z = -transform.position.z;
			(c as CapsuleCollider).center = offset;
		} else
		{
			Vector3 offset = (c as BoxCollider).center;
			offset.z = -transform.position.z;
			(c as BoxCollider).center = offset;
		}
	}
	/// <summary>
	/// Sheep stuff
	/// </summary>
	private void AnimationReset()
	{
		spriteAnimation = UnityEngine.Random.Range(-90f, 90f);
		spriteAnimationDelta = UnityEngine.Random.Range(-1f, 1f);
		spriteRotationAngle = UnityEngine.Random.Range(-180f, 180f);
	}

	private void AnimateSprite()
	{
		spriteAnimation += Time.deltaTime*70f*spriteAnimationDelta;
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
		
		float oldX = oldSpritePos.x;
		float newX = Mathf.Lerp(oldX, transform.localPosition.x + sprite.transform.localPosition.x, 0.5f);
		
		// The offset rotates 160 degrees per second, and its length is the sine of spriteAnimation
		// times 0.5, scaled by spriteTransformWeight.
		Vector3 spriteOffset =  Matrix4x4.TRS(Vector3.zero, Quaternion2DHelper.RotationWithDegrees(spriteRotationAngle += Time.deltaTime * 160f), Vector3.one).MultiplyVector(new Vector3(0f, 1f, 0f)) * Mathf.Sin(spriteAnimation / 180 *(float)(Math.PI)) * 0.5f;
		spriteOffset *= spriteTransformWeight;
		
		sprite.transform.localPosition = spriteOffset;
		// The tilt comes from smoothed horizontal motion: an x step of 0.001 with maxBonusAngle
		// 0.5 gives -0.5 degrees, and the result is clamped to ±45.
		sprite.transform.localRotation = Quaternion.Lerp(Quaternion.identity, Quaternion2DHelper.RotationWithDegrees(Mathf.Max(Mathf.Min((newX - oldX) * -1000f * DropBonus.Instance.maxBonusAngle, 45f), -45f)), spriteTransformWeight);
		oldSpritePos.x = newX;
	}

	/* Sheep stuff end*/
	/// <summary>
	/// Animates the bonus flying away and disposes it when animation ends.
	/// </summary>
	private void AnimateDeactivated()
	{
		if (w < 1f)
		{
			// w advances by step per second and is capped at 1, so the bonus ends exactly at
			// newPos.
			transform.localPosition = Vector3.Lerp(oldPos, newPos, w = Mathf.Min(1f, w + step * Time.deltaTime));
			// The drop grows with the square root of horizontal travel, so 25 units right lowers
			// it by 5 and bends the path downward.
			transform.localPosition += new Vector3(0, -Mathf.Pow(Mathf.Abs(transform.localPosition.x - oldPos.x),0.5f), 0);
			if (w >= 1f)
			{
				bonus.DestroyThis();
			}
		}
	}

	private void AnimateActivated()
	{
		// The cubic ease computed below is never applied to the position.
		float progress = this.time/totalTime;
		float z = transform.localPosition.z;
		if (SphericalFlyStyle)		
			transform.localPosition = Vector3.Slerp(new Vector3(startPosition.x, startPosition.y, z), new Vector3(CurrScreenPos.x, CurrScreenPos.y, z), progress);
		else
			transform.localPosition = Vector3.Lerp(new Vector3(startPosition.x, startPosition.y, z), new Vector3(CurrScreenPos.x, CurrScreenPos.y,z), progress);
		progress = 1f-progress*progress*progress;
		// Dividing by timeScale keeps the pace in real time when the game is slowed, and the cap
		// at totalTime stops progress at 1.
		this.time = Mathf.Min(totalTime, this.time + Time.deltaTime / Time.timeScale);

		// Eases the sprite back toward normalScale after a Pulse enlarged it to 1.2.
		sprite.transform.localScale = Vector3.Slerp(sprite.transform.localScale, normalScale, Time.deltaTime / Time.timeScale);		
		Vector3 newScale = sprite.transform.localScale;
		newScale.z = 1;

		sprite.transform.localScale = newScale;


	}

}
