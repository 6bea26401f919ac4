/*
 * Groups an array of FM_Item components under a display name that defaults to "Noname".
 */
using UnityEngine;

public class FM_Category : MonoBehaviour
{
	[SerializeField]
	public FM_Item[] items;

	[SerializeField]
	public string categoryName = "Noname";
}
