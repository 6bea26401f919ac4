using UnityEngine;

/// <summary>
/// Base of the parts of a pooled PlayObject (its visual, sounds, collision...). The PlayObject hands
/// itself to each part on every Initialize and calls Deactivate when it goes back to the pool, so a
/// part resets its state there rather than in Awake.
/// </summary>
public class ComponentBase : MonoBehaviour
{
	/// <summary>
	/// The PlayObject this part belongs to; set before each Initialize(firstInit).
	/// </summary>
	protected PlayObject playObject;

	/// <summary>
	/// Called by the owning PlayObject: firstInit is true only when the object is first made.
	/// </summary>
	public void Initialize(PlayObject playObject, bool firstInit)
	{
		this.playObject = playObject;
		Initialize(firstInit);
	}

	public virtual void Initialize(bool firstInit = false)
	{
	}

	/// <summary>
	/// Called when the owning PlayObject goes back to the pool.
	/// </summary>
	public virtual void Deactivate()
	{
	}
}
