using UnityEngine;

/// <summary>
/// A button whose hit box is a rectangle in world units: its corner sits at the transform's position
/// plus (offset_x, offset_y) and it spans width by height. BoxButtonListener calls Down on a press
/// inside the box, Click on the release inside it and Out when the pointer leaves it.
/// </summary>
public abstract class BoxButton : MonoBehaviour
{
	[SerializeField]
	protected float width = 1f;
	[SerializeField]
	protected float height = 1f;
	[SerializeField]
	protected float offset_x = -0.5f;
	[SerializeField]
	protected float offset_y = -0.5f;

	public abstract void Down();

	public abstract void Click();

	public abstract void Out();

	public bool Contains(Vector3 worldPoint)
	{
		Vector3 pos = transform.position;
		return worldPoint.x >= pos.x + offset_x && worldPoint.x <= pos.x + offset_x + width
			&& worldPoint.y >= pos.y + offset_y && worldPoint.y <= pos.y + offset_y + height;
	}
}
