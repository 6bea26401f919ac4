/// <summary>
/// Direction of an Interpolator: ShowUp runs t from 0 to 1, Hide from 1 to 0, Loop repeats 0 to 1,
/// Back runs it back from 1 to 0.
/// </summary>
public enum InterpolationState
{
	ShowUp,
	Hide,
	Loop,
	Back
}
