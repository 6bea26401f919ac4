/*
 * Shakes a group of child Building objects and runs a dust effect while any of them is still
 * quaking. ThrowDown starts every child falling and arms the dust timer. Update then spawns dust
 * through EffectManager every half second and switches itself off once no child reports IsQuaking.
 */
using UnityEngine;

public class BuildingScene : MonoBehaviour
{	
	#region Editor values
	
	[SerializeField]
	private float leftBorder;
	
	[SerializeField]
	private float rightBorder;
	
	#endregion
	
	private float time;
	
	/// <summary>
	/// float.MaxValue here marks that no dust has been spawned since the last ThrowDown.
	/// </summary>
	private float lastDustY;
	
	private float dustHeight;
	
	private bool isQuaking;
	
	private Building[] childs;
	
	#region Properties
	
	public float LeftBorder
	{
		get { return leftBorder; }
	}
	
	public float RightBorder
	{
		get { return rightBorder; }
	}
	
	#endregion
	
	#region Methods
	
	/// <summary>
	/// Потряхивает здание и запускает обрушение
	/// </summary>
	public void ThrowDown()
	{
		for (int i = 0; i < childs.Length; i++)
		  	childs[i].ThrowDown();
		
		lastDustY = float.MaxValue;
		isQuaking = true;
		
		time = 0;
	}
	
	/// <summary>
	/// Останавливает потряхивание
	/// </summary>
	public void Normalize()
	{
		isQuaking = false;
	}
	
	#endregion
	
	#region Private
	
	private void Update()
	{
		if(isQuaking && Time.deltaTime != 0)
		{
			time += Time.deltaTime;
		
			if(time >= 0.5f)
			{
				time = 0;
			
				Vector3 pos = transform.position;
					
				// On the first tick after ThrowDown, dust starts at a fixed height and the first
				// effect's sprite sets dustHeight to a quarter of its scaled height. The return
				// skips the still-check for that frame.
				if(lastDustY == float.MaxValue)
				{
					lastDustY = 6.7f;
					pos.y = lastDustY;
						
					var effs = EffectManager.Instance.SpawDustBuilding(pos, 0.1f, transform);
					if(effs != null && effs.Length > 0)
					{
						exSprite spr = effs[0].GetComponent<exSprite>();
						
						dustHeight = spr.height * spr.scale.y * 0.25f;
						
						foreach(Transform t in effs)
							t.position += new Vector3(0, dustHeight * 2, 0);
					}
					
					return;
				}
				else
				{
					pos.y = lastDustY + dustHeight;
					EffectManager.Instance.SpawDustBuilding(pos, 0.1f, transform);
					
					pos.y = lastDustY + dustHeight * 0.5f;
					
					// float.MinValue absorbs every later deltaTime, so time stays far below 0.5
					// and no more dust spawns until ThrowDown resets it.
					if(lastDustY >= transform.position.y - 3f)
						time = float.MinValue;
		
					EffectManager.Instance.SpawDustBuilding(pos, 0.05f, transform);
				}
			}
			
			bool allStill = true;
			
			for (int i = 0; i < childs.Length; i++)
		  		if(childs[i].IsQuaking)
				{
					allStill = false;
					break;
				}
				
			isQuaking = !allStill;
		}
	}
	
	private void Awake()
	{
		childs = GetComponentsInChildren<Building>();
	}
	
	#endregion
}
