/// <summary>
/// Told by ObjectiveController when an objective in a slot is completed.
/// </summary>
public interface IObjectiveEvent
{
	void ObjectiveCompleated(Objective objective);
}
