/*
 * Moves the sky sprite vertically to show day, evening, night or battle, using an Interpolator on
 * the same object. Awake registers the static Instance, records the starting local position and
 * hides the renderer when QualityEnabler.EnableNight is off. SetState repeats that visibility
 * check on every change.
 */
using UnityEngine;

public class Sky : MonoBehaviour
{	
	#region Editor values
		
    [SerializeField] 
	private Transform dayY; 
	
	[SerializeField] 
	private Transform eveningY; 
	
	[SerializeField] 
	private Transform nightY; 
	
	#endregion
	
	private Interpolator inter;
	
	private Transform selfTransform;
	
	private Vector3 startPos;
	
	#region Properties
	
	public static Sky Instance
	{
		get; private set;
	}
	
	public SkyState CurrentState
	{
		get; private set;
	}
	
	#endregion
	
	#region Methods
	
	public void SetState(SkyState state, float speed = 0.5f)
	{
		CurrentState = state;
		
		inter.Speed = speed;
		inter.SetFrom(selfTransform.localPosition);
		
		// Only y changes. x and z come from the position recorded in Awake, and a state matching
		// no case also keeps the starting y.
		Vector3 to = startPos;
		
		switch(state)
		{
		case SkyState.Day:
			to.y = dayY.localPosition.y;
			break;
		case SkyState.Evening:
			to.y = eveningY.localPosition.y;
			break;
		case SkyState.Night:
			to.y = nightY.localPosition.y;
			break;
		case SkyState.Battle:
			to.y = Cmp_BattleControl.Instance.MaxFlyHeight * 0.65f;
			break;
		}
		
		inter.SetTo(to);
		
		inter.SetState(InterpolationState.ShowUp);
		
		inter.Play();
		
		if (!QualityEnabler.EnableNight)
			transform.renderer.enabled = false;
		else
			transform.renderer.enabled = true;	
	}
	
	#endregion
	
	#region Unity methods
	
	private void Awake()
	{
		Instance = this;
		
		inter = GetComponent<Interpolator>();
		selfTransform = transform;
		
		startPos = selfTransform.localPosition;
		
		CurrentState = SkyState.Day;
		
		if (!QualityEnabler.EnableNight)
			transform.renderer.enabled = false;
		else
			transform.renderer.enabled = true;
	}
	
	#endregion

}
