using UnityEngine;

/// <summary>
/// The record statue's sound: the crowd applauds when the run passes the record.
/// </summary>
public class Cmp_StatueSounds : ComponentBase
{
	private const string SOUNDS_APPLAUSE = "Applause";

	/// <summary>
	/// -2 marks the folder index as not yet looked up; shared by every statue.
	/// </summary>
	private static int applauseIndex = -2;

	public override void Initialize(bool firstInit)
	{
		if (applauseIndex == -2)
		{
			applauseIndex = SoundsManager.Instance.GetFolderIndex(SOUNDS_APPLAUSE);
		}
	}

	public void JumpedStatue()
	{
		SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceApplause, applauseIndex, QueueType.NotEnqueueForce);
	}
}
