/// <summary>
/// Told by a ModelSheme when a named event of an animation is passed and when an animation ends a cycle.
/// </summary>
public interface IAnimEventListener
{
	void AnimEvent(string eventName, ModelSheme mdScheme);

	void AnimCycleEvent(string animName, ModelSheme mdScheme);
}
