/*
 * Adds the object's forward x movement, scaled by meterMult, to the run distance each frame;
 * backward movement is ignored.
 */
using UnityEngine;

public class Cmp_RunMetersCounter : ComponentBase
{
	float last_x;
	Transform selftransform;
	
	[SerializeField]
	float meterMult = 1f;
	
	public float MeterMult
	{
		get { return meterMult; }
		set { meterMult = (value >= 0f ? value : 0f); }
	}
	
    public override void Initialize(bool firstInit)
    {
		selftransform = transform;
		last_x = (selftransform.position.x);
	}
	
    void Update()
    {
		float new_x = selftransform.position.x;
		float delta_x = ( new_x - last_x ) * meterMult;
		// With meterMult 2, moving from 10 to 10.5 adds 1.
		if(delta_x > 0f)
		{
			GameInfo.GetInstance().AddRun(delta_x);
		}
		last_x = (new_x);
	}
}
