/*
 * Scrolls a strip of tagged road sprites behind the stadium by moving pieces from one end of the
 * strip to the other. Awake gathers the pieces, looks up atlas indices for the road textures and
 * stores each piece's half-width. StadionBackground then calls UpdateLayer every frame with the
 * camera shift and a boundary x. A wrapped piece takes the sprite at txIndexRoad[0], which SetPit
 * and ForceSetPit switch between the pit texture and the first road texture.
 */
using UnityEngine;

public class StadionBackRoad : MonoBehaviour, IBackgroundLayer
{
	#region Editor values
	
	public Texture pitTexture;
	
	public Texture[] txRoad;
	
	#endregion
	
	private int[] txIndexRoad;
	
	private Transform[] road;
	
	/// <summary>
	/// Half of each piece's scaled width, parallel to road, so the centre plus or minus this value
	/// gives its edges.
	/// </summary>
	private float[] lengthRoad;
	
	private Vector3 pos; //буфер
	
	
	#region Properties
	
	public static StadionBackRoad Instance
	{
		get; private set;
	}
	
	public bool Pit
	{
		get; private set;
	}
	
	#endregion

	#region Unity methods
	
	private void Awake()
	{
		useGUILayout = false;
		
		//дороги
		GameObject[] objRoad = GameObject.FindGameObjectsWithTag("StadionBackRoad");
		road = new Transform[objRoad.Length];
		for (int i = 0; i < objRoad.Length; i++) 
			road[i] = objRoad[i].transform;
		
		// Indices are looked up only in the first piece's atlas, so at least one object must carry
		// the tag.
		exAtlas atlas = road[0].GetComponent<exSprite>().atlas;	
		
		int l = txRoad.Length;
		txIndexRoad = new int[l];
		for (int i = 0; i < l; i++)
			txIndexRoad[i] = atlas.GetIndexByName(txRoad[i].name);		
		
		l = road.Length;
		lengthRoad = new float[l];
		for (int i = 0; i < l; i++)
		{
			exSprite spr = road[i].GetComponent<exSprite>();
			lengthRoad[i] = spr.width * spr.scale.x * 0.5f;
		}
		
		Instance = this;
	}
	
	#endregion

	
	public void InitPos()
	{
		//минимум слоя дорог
		float px = 999999;
		int l;
		
		//дороги
		l = road.Length;
		for (int i = 0; i < l; i++)
		  	if(px > road[i].position.x)
				px = road[i].position.x;
		
		// Translate works in each piece's own axes. With no rotation, the leftmost centre lands at
		// x = -10; for example, px = 35 moves everything by -45.
		for (int i = 0; i < l; i++)
		  	road[i].Translate(-px - 10f, 0, 0);
	}
	
	public void UpdateLayer(float dx, float px)
    {
        if (dx > 0)
        {
            MoveForward(road, txIndexRoad, lengthRoad, px);
        }
        else if (dx < 0)
        {
            MoveBack(road, txIndexRoad, lengthRoad, px);
        }
    }
	
	/// <summary>
	/// Only changes the stored index, which pieces take as they wrap; pieces already shown keep
	/// their sprite, while ForceSetPit also redraws every piece.
	/// </summary>
	public void SetPit(bool pit)
	{
		Pit = pit;
		exAtlas atlas = road[0].GetComponent<exSprite>().atlas;	
		txIndexRoad[0] = atlas.GetIndexByName(pit? pitTexture.name: txRoad[0].name);		
	}
	
	public void ForceSetPit(bool pit)
	{
		Pit = pit;
		exAtlas atlas = road[0].GetComponent<exSprite>().atlas;	
		txIndexRoad[0] = atlas.GetIndexByName(pit? pitTexture.name: txRoad[0].name);		
		
		foreach(Transform t in road)
		{
			exSprite spr = t.GetComponent<exSprite>();
			
			spr.SetSprite(spr.atlas, txIndexRoad[0], false);
			
			spr.ForceUpdateMesh(t.GetComponent<MeshFilter>().sharedMesh);
		}
	}
	
	/// <summary>
    /// Двигать спрайт вперед
    /// </summary>
    private void MoveForward(Transform[] obj, int[] index, float[] length, float px)
    {        
        int l = obj.Length;        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            // A piece wraps once its right edge is left of px. With camera x at 100 and twice the
            // orthographic size at 10, px is 90, so a piece centred at 85 with half-width 4 (right
            // edge 89) moves just past the rightmost edge.
            if (pos.x + length[i] < px)
            {                
                float right = FindRight(obj, length);
				exSprite spr = obj[i].GetComponent<exSprite>();
				spr.SetSprite(spr.atlas, index[0], false);
				
				pos.x = right + length[i];
            }
            // Positions are written back inside the loop, so a second piece wrapped in the same
            // frame finds the first already at the far end and lines up after it.
            obj[i].position = pos;
        }
    }
	
	private void MoveBack(Transform[] obj, int[] index, float[] length, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            if (pos.x - length[i] > px)
            {   
                float left = FindLeft(obj, length);
				exSprite spr = obj[i].GetComponent<exSprite>();
				spr.SetSprite(spr.atlas, index[0], false);
				pos.x = left - length[i];
            }
            obj[i].position = pos;
        }
    }
	
	/// <summary>
    /// Найти самый правый спрайт
    /// </summary>
    private float FindRight(Transform[] obj, float[] length)
    {
        float right = obj[0].position.x + length[0];
        
        int l = obj.Length;
        float r;
        for (int i = 1; i < l; i++)
        {
            r = obj[i].position.x + length[i];
            if (right < r) right = r;
        }
        // Pulling the edge back by 0.02 units makes the wrapped piece overlap its neighbour
        // slightly; FindLeft does the same on the other side.
        return right - 0.02f;
    }
    
    private float FindLeft(Transform[] obj, float[] length)
    {
        float left = obj[0].position.x - length[0];
        int l = obj.Length;
        float r;
        for (int i = 1; i < l; i++)
        {
            r = obj[i].position.x - length[i];
            if (left > r) left = r;
        }
        return left + 0.02f;
	}
}
