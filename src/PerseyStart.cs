using UnityEngine;

/// <summary>
/// The survival intro scene object (pool key "_persey/_persey/StartAnim"): Perseus and Hermes at
/// the start line. Play runs their start animation and remembers where Hermes' start model stands;
/// Hide gives the object back to the pool.
/// </summary>
public class PerseyStart : PlayObject
{
	/// <summary>
	/// Where Hermes' start model ("germesStartModel") stands; the stadium shifts it together with
	/// the model when it re-lays the scene.
	/// </summary>
	public static Vector3 germesStartPosition;

	[SerializeField]
	private ModelSheme perseyModel;

	[SerializeField]
	private ModelSheme germesModel;

	public override string GetKeyName()
	{
		return "_persey/_persey/StartAnim";
	}

	public override void Play()
	{
		if (perseyModel != null)
		{
			perseyModel.Play();
		}
		if (germesModel != null)
		{
			germesModel.Play();
			germesStartPosition = germesModel.transform.position;
		}
	}

	public void Hide()
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}
}
