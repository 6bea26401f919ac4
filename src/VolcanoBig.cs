/*
 * Singleton for the big volcano. Show enables its child sprites, plays the ShowUp interpolation
 * and starts each child mover; Hide disables the sprites, snaps the movers back to rest and resets
 * the scale. Showed stops repeated Show calls from restarting the animation.
 */
using UnityEngine;
using System;

public class VolcanoBig : MonoBehaviour
{
	public bool Showed
	{
		get; private set;
	}
	
	public static VolcanoBig Instance
	{
		get; private set;
	}
	
	[SerializeField] 
	private Interpolator downInter;
	
	private exSprite[] sprites;
	
	public void Show()
	{
		if (Showed)
			return;
		
		Showed = true;
		
		foreach (exSprite sprite in sprites)
			sprite.enabled = true;
		
		downInter.SetState(InterpolationState.ShowUp);
		downInter.Play();
		
		// The movers are looked up on every call, not cached like the sprites.
		foreach (VolcanoBigMover mover in this.GetComponentsInChildren<VolcanoBigMover>())
			mover.Show();
	}
	
	public void Hide()
	{
		Showed = false;
		
		foreach (exSprite sprite in sprites)
			sprite.enabled = false;
		
		foreach (VolcanoBigMover mover in this.GetComponentsInChildren<VolcanoBigMover>())
			mover.Normalize();
		
		transform.localScale = Vector3.one;
	}
	
	private void Awake()
	{
		Instance = this;
		sprites = this.GetComponentsInChildren<exSprite>();
		Showed = false;
	}
}
