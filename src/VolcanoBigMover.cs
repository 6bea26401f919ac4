/*
 * Bobs a volcano part up and down by DELTA_Y around the position where its ShowUp interpolation
 * ended, and each leg takes MOVE_TIME seconds. Show starts the interpolation, InterpolationEnd
 * enables the bobbing, and Normalize snaps the part back to rest and stops it.
 */
using UnityEngine;

public class VolcanoBigMover : MonoBehaviour, IInterpolationListener
{
	[SerializeField] private bool down;
	
	private exSprite sprite;
	
	private const float MOVE_TIME = 2;
	private const float DELTA_Y = 0.05f;
	
	private Vector3 normalPos;
	private Vector3 newPos;
	private Vector3 oldPos;
	
	/// <summary>
	/// Starting at MOVE_TIME makes the first Update with move set begin a new leg at once.
	/// </summary>
	private float time = MOVE_TIME;
	
	private Transform selfTransform;
	
	private Interpolator inter;
	
	private bool move = false;
	
	public void Show()
	{
		move = false;
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	
	public void Normalize()
	{
		newPos = normalPos;
		selfTransform.localPosition = newPos;
		time = MOVE_TIME;
		
		move = false;
	}
	
	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.ShowUp)
		{
			this.move = true;
			// The rest point is taken again where the interpolation ended, replacing the one from
			// Awake.
			this.newPos = this.normalPos = selfTransform.localPosition;
		}
	}
	
	private void Awake()
	{
		sprite = GetComponent<exSprite>();
		selfTransform = transform;
		normalPos = selfTransform.localPosition;
		
		inter = GetComponent<Interpolator>();
		inter.SetListener(this);
	}
	
	private void Update()
	{
		if (!move)
		{
			// While idle the timer is kept at MOVE_TIME, so the next start begins a fresh leg.
			if (time != MOVE_TIME)
				time = MOVE_TIME;
			
			return;
		}
		
		if (time / MOVE_TIME >= 1)
		{
			oldPos = selfTransform.localPosition;
			
			// With rest y 1 and down false, the target is 1.05 and the next leg goes to 0.95. Each
			// leg starts from wherever the part currently is.
			newPos = normalPos + new Vector3(0, down ? -DELTA_Y : DELTA_Y, 0);
			down = !down;
			
			time = 0;
		}
		
		// Min keeps the blend at 1 when the last frame overshoots the leg time.
		selfTransform.localPosition = Vector3.Lerp(oldPos, newPos, Mathf.Min(1, time / MOVE_TIME));
		
		time += Time.deltaTime;
	}
}
