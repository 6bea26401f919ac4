using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows short titles over the game ("CAPE LOST", "BULLS ON YOU!!!", level hints): the lines of one
/// set are stacked at the chosen place of the screen, each tilted by its angle, and each fades out
/// when its time is up. A new set replaces the one on screen.
/// </summary>
public class TittleManager : MonoBehaviour
{
	/// <summary>Seconds over which a line fades before it hides.</summary>
	private const float FADE_TIME = 0.3f;

	private static TittleManager instance;

	/// <summary>Text each line is copied from; without one, lines are made bare.</summary>
	[SerializeField]
	private exSpriteFont textPrefab;
	/// <summary>Distance between two lines of a set.</summary>
	[SerializeField]
	private float lineStep = 1f;
	[SerializeField]
	private Color textColor = new Color(1f, 0.85f, 0.2f, 1f);

	/// <summary>
	/// One shown line: its text object, its title and the seconds left.
	/// </summary>
	private class Line
	{
		public exSpriteFont text;
		public TittleInfo info;
		public float timeLeft;
		public bool shown;
	}

	private List<Line> lines = new List<Line>();

	/// <summary>
	/// The manager of the scene; a scene without one gets one.
	/// </summary>
	public static TittleManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (TittleManager)FindObjectOfType(typeof(TittleManager));
				if (instance == null)
				{
					instance = new GameObject("TittleManager").AddComponent<TittleManager>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows the titles, first at the top, at the given place. Null shows nothing.
	/// </summary>
	public void ShowText(TittleInfo[] texts, TittlePos pos)
	{
		if (texts == null)
		{
			return;
		}
		ForceHide();

		Vector3 start = GetStartPosition(pos);
		exPlane.Anchor anchor = pos == TittlePos.Center ? exPlane.Anchor.MidCenter : exPlane.Anchor.MidLeft;
		for (int i = 0; i < texts.Length; i++)
		{
			if (texts[i] == null)
			{
				continue;
			}
			Line line = GetLine(i);
			line.info = texts[i];
			line.timeLeft = texts[i].Time;
			line.shown = true;

			exSpriteFont text = line.text;
			text.text = texts[i].Text;
			text.anchor = anchor;
			text.topColor = textColor;
			text.botColor = textColor;
			text.enabled = true;
			Transform t = text.transform;
			t.localPosition = start - new Vector3(0f, lineStep * i, 0f);
			t.localRotation = Quaternion.Euler(0f, 0f, texts[i].Angle);
		}
	}

	/// <summary>
	/// Hides every title at once.
	/// </summary>
	public void ForceHide()
	{
		foreach (Line line in lines.ToArray())
		{
			if (line.shown)
			{
				HideLine(line);
			}
		}
	}

	void Update()
	{
		foreach (Line line in lines.ToArray())
		{
			if (!line.shown)
			{
				continue;
			}
			line.timeLeft -= Time.deltaTime;
			if (line.timeLeft <= 0f)
			{
				HideLine(line);
			}
			else if (line.timeLeft < FADE_TIME)
			{
				Color color = textColor;
				color.a = textColor.a * line.timeLeft / FADE_TIME;
				line.text.topColor = color;
				line.text.botColor = color;
			}
		}
	}

	private void HideLine(Line line)
	{
		line.shown = false;
		line.text.enabled = false;
		if (line.info != null && line.info.OnHide != null)
		{
			line.info.OnHide();
		}
	}

	private Line GetLine(int index)
	{
		while (lines.Count <= index)
		{
			Line line = new Line();
			if (textPrefab != null)
			{
				line.text = (exSpriteFont)Instantiate(textPrefab);
			}
			else
			{
				line.text = new GameObject("Tittle").AddComponent<exSpriteFont>();
			}
			line.text.transform.parent = transform;
			line.text.enabled = false;
			lines.Add(line);
		}
		return lines[index];
	}

	/// <summary>
	/// Where the first line goes, in the manager's space (its origin is the screen's centre):
	/// centre a little above the middle, left at the left quarter, left top near the top left.
	/// </summary>
	private Vector3 GetStartPosition(TittlePos pos)
	{
		float w = UIComponentCamera.cameraWidth;
		float h = UIComponentCamera.cameraHeight;
		switch (pos)
		{
			case TittlePos.Left:
				return new Vector3(-0.5f * w, 0.3f * h, 0f);
			case TittlePos.LeftTop:
				return new Vector3(-0.8f * w, 0.7f * h, 0f);
			default:
				return new Vector3(0f, 0.3f * h, 0f);
		}
	}
}
