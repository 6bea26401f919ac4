using UnityEngine;

/// <summary>
/// The avatars on the result screen. Hide takes them off the screen; SaveCurrentPos remembers where
/// they stand, and Show brings them back there.
/// </summary>
public class RSAvatarsManager : MonoBehaviour
{
	[SerializeField]
	private Transform[] avatars = new Transform[0];

	private Vector3[] savedPos;

	public static RSAvatarsManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void SaveCurrentPos()
	{
		savedPos = new Vector3[avatars.Length];
		for (int i = 0; i < avatars.Length; i++)
		{
			savedPos[i] = avatars[i].localPosition;
		}
	}

	public void Show()
	{
		if (savedPos != null)
		{
			for (int i = 0; i < avatars.Length && i < savedPos.Length; i++)
			{
				avatars[i].localPosition = savedPos[i];
			}
		}
		SetVisible(true);
	}

	public void Hide()
	{
		SetVisible(false);
	}

	private void SetVisible(bool visible)
	{
		foreach (Transform avatar in avatars)
		{
			foreach (Renderer r in avatar.GetComponentsInChildren<Renderer>())
			{
				r.enabled = visible;
			}
		}
	}
}
