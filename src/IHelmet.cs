/// <summary>
/// A part of the thrown Helmet told when it lands and while it lies on the ground.
/// </summary>
public interface IHelmet
{
	void LandGround();

	/// <summary>Called every physics step the helmet touches the ground.</summary>
	void OnStayGround();
}
