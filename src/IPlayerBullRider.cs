/// <summary>
/// A part of the bull rider told when the rider is thrown off the bull and starts flying.
/// </summary>
public interface IPlayerBullRider
{
	void StartFly();
}
