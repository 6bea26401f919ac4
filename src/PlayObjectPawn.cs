using UnityEngine;

/// <summary>
/// Placeholder that swaps itself for a pooled object on its fifth Update, then destroys itself.
/// </summary>
public class PlayObjectPawn : MonoBehaviour
{
	[SerializeField] private string keyName;

	int frmCnt;
	
	void Update()
	{
		if(frmCnt == 4)
		{
			PlayObject po = PlayObjectStorage.GetInstance().CreatePlayObjectByName(keyName, transform.position, transform.rotation, null, false);
			// The pooled object takes the placeholder's parent so it stays in the same part of the
			// scene; when the pool gives none, the placeholder just goes.
			if (po != null)
				po.transform.parent = transform.parent;
			Destroy(gameObject);
		}
		frmCnt ++;
	}
}
