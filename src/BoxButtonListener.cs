using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds the pointer to the registered box buttons. Each frame the pointer is turned into world units
/// through the UI camera and tested against the boxes; of the buttons under it, the one of the highest
/// level takes the press, so a higher level blocks the lower ones (of equal levels, the one added first:
/// the info panel's links are added before the scroll area that lies under them).
/// </summary>
public class BoxButtonListener : MonoBehaviour
{
	private static BoxButtonListener instance;

	public static BoxButtonListener GetInstance()
	{
		return instance;
	}

	private readonly List<KeyValuePair<BoxButton, int>> buttons = new List<KeyValuePair<BoxButton, int>>();

	private BoxButton pressed;
	private bool pressedInside;

	/// <summary>
	/// True while a press is held that began on a button.
	/// </summary>
	public bool IsTouchOnGUI
	{
		get { return pressed != null; }
	}

	private void Awake()
	{
		instance = this;
	}

	public void AddButton(BoxButton button, int level)
	{
		RemoveButton(button);
		buttons.Add(new KeyValuePair<BoxButton, int>(button, level));
	}

	public void RemoveButton(BoxButton button)
	{
		buttons.RemoveAll(b => b.Key == button);
		if (pressed == button)
		{
			pressed = null;
		}
	}

	private Camera GetCamera()
	{
		UIComponentCamera ui = UIComponentCamera.GetInstance();
		return ui != null ? ui.Camera : Camera.mainCamera;
	}

	private BoxButton ButtonAt(Vector3 worldPoint)
	{
		BoxButton hit = null;
		int hitLevel = int.MinValue;
		foreach (KeyValuePair<BoxButton, int> b in buttons)
		{
			if (b.Key != null && b.Key.gameObject.active && b.Value > hitLevel && b.Key.Contains(worldPoint))
			{
				hit = b.Key;
				hitLevel = b.Value;
			}
		}
		return hit;
	}

	private void Update()
	{
		Camera cam = GetCamera();
		if (cam == null)
		{
			return;
		}
		Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);

		if (Input.GetMouseButtonDown(0))
		{
			pressed = ButtonAt(point);
			pressedInside = pressed != null;
			if (pressed != null)
			{
				pressed.Down();
			}
		}
		else if (pressed != null && Input.GetMouseButton(0))
		{
			if (pressedInside && !pressed.Contains(point))
			{
				pressedInside = false;
				pressed.Out();
			}
		}
		else if (pressed != null)
		{
			BoxButton button = pressed;
			pressed = null;
			if (pressedInside && button.Contains(point))
			{
				button.Click();
			}
		}
	}
}
