/*
 * Carries an animation import option; the component destroys itself on Awake.
 */
using UnityEngine;

public class FBXImportSettings : MonoBehaviour
{
	public enum FBXImportOption
	{
		Default = 0,
		KeyframeRemoved,
		KeyFrame,
		RemoveAnimation
	}

	
	public 	FBXImportOption 	modelAnimImportOption;
	
	private void Awake()
	{
		Destroy(this);	
	}
}
