/*
 * On Awake, finds every active PlayObject in the scene and either destroys it or deactivates it
 * together with its children, depending on m_deleteObjects. It logs a warning for each one when
 * m_showWarnings is set.
 */
using UnityEngine;

public class SceneCleaner : MonoBehaviour 
{			
	[SerializeField]
	private bool m_deleteObjects;
	
	[SerializeField]
	private bool m_showWarnings = true;
	
	void Awake () 
	{
		object[] playObjects = FindObjectsOfType(typeof(PlayObject));
		foreach (object obj in playObjects)
		{
			
			PlayObject playObject = (PlayObject)obj;
			if ( m_deleteObjects )
			{
				Destroy(playObject.gameObject);
			}
			else
			{
				playObject.gameObject.SetActiveRecursively(false);
			}
			
			if ( m_showWarnings )
			{
				Debug.LogWarning ( "Objects " + playObject.name + " is deactivated" );
			}
		}
	}
}
