using System;
using UnityEngine;

/// <summary>
/// Shows a comic over the menu; the press of a later tap closes it and calls the delegate it was
/// shown with (the release of the click that showed it does not).
/// </summary>
public class Comics : MonoBehaviour
{
	public const int COMICS_QUANTITY = 4;

	public static Comics Instance { get; private set; }

	[SerializeField]
	private Texture[] comics = new Texture[COMICS_QUANTITY];

	private Action onClose;

	public bool Showed
	{
		get { return renderer.enabled; }
	}

	private void Awake()
	{
		Instance = this;
		renderer.enabled = false;
	}

	public void ShowTextureWithDelegate(int index, Action closed)
	{
		renderer.material.mainTexture = comics[index];
		renderer.enabled = true;
		onClose = closed;
		Debug.Log("Comic " + index + " shown");
	}

	private void Update()
	{
		if (Showed && Input.GetMouseButtonDown(0))
		{
			renderer.enabled = false;
			Action closed = onClose;
			onClose = null;
			if (closed != null)
			{
				closed();
			}
		}
	}
}
