using UnityEngine;

/// <summary>
/// The look of the "save me" button: it pulses while shown, shrinks while pressed, and is drawn
/// faded when the coins do not cover the revival.
/// </summary>
public class ResurrectButtonAnim : MonoBehaviour
{
	private const float PULSE = 0.08f;
	/// <summary>Pulses per second.</summary>
	private const float PULSE_SPEED = 1.5f;
	private const float PRESSED_SCALE = 0.9f;

	private static ResurrectButtonAnim instance;

	private exSprite[] sprites;
	private Vector3 baseScale;
	private bool playing;
	private bool pressed;
	private float time;

	public static ResurrectButtonAnim GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Run by Awake, or by the first call if the button is used before it woke.
	/// </summary>
	private void Init()
	{
		if (sprites != null)
		{
			return;
		}
		instance = this;
		sprites = GetComponentsInChildren<exSprite>(true);
		baseScale = transform.localScale;
	}

	public void Play()
	{
		Init();
		playing = true;
		pressed = false;
		time = 0f;
		transform.localScale = baseScale;
		foreach (exSprite sprite in sprites)
		{
			sprite.enabled = true;
		}
	}

	public void Hide()
	{
		Init();
		playing = false;
		pressed = false;
		transform.localScale = baseScale;
		foreach (exSprite sprite in sprites)
		{
			sprite.enabled = false;
		}
		gameObject.SetActiveRecursively(false);
	}

	public void Press()
	{
		Init();
		pressed = true;
		transform.localScale = baseScale * PRESSED_SCALE;
	}

	public void Release()
	{
		Init();
		pressed = false;
		transform.localScale = baseScale;
	}

	/// <summary>
	/// 1 is opaque, 0 invisible.
	/// </summary>
	public void SetOpacity(float opacity)
	{
		Init();
		foreach (exSprite sprite in sprites)
		{
			Color color = sprite.color;
			color.a = opacity;
			sprite.color = color;
		}
	}

	void Update()
	{
		if (!playing || pressed)
		{
			return;
		}
		time += Time.deltaTime;
		transform.localScale = baseScale * (1f + PULSE * Mathf.Sin(time * PULSE_SPEED * 2f * Mathf.PI));
	}
}
