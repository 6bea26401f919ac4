/*
 * Keeps one randomly picked object from its list: Start destroys every other entry and then this
 * GameObject. SetObjectArr fills the list from frame entries.
 */
using UnityEngine;

public class FrameRandom : MonoBehaviour
{	
	[SerializeField, HideInInspector]
	private GameObject[] 	objs;
		
	
	
	private void Start()
	{
		int selectedStartObjectIndex = Random.Range(0, objs.Length);
		
		for (int i = 0, im = objs.Length; i < im; i++)
		{
			if (i != selectedStartObjectIndex)
			{
				Destroy (objs[i]);
			}
		}
		
		Destroy (gameObject);
	}
	
	public void SetObjectArr(FrameObject[] rndObjArr)
	{
		objs = new GameObject[rndObjArr.Length];
		
		for (int i = 0, im = rndObjArr.Length; i < im; i++)
		{
			objs[i] = rndObjArr[i].gm;
		}
	}
}
