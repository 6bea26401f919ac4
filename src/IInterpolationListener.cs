/// <summary>
/// Told when an Interpolator reaches the end of its run.
/// </summary>
public interface IInterpolationListener
{
	void InterpolationEnd(InterpolationState state, Interpolator interpolator);
}
