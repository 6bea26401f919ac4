/*
 * Scrolls the sand strip in front of the stadium by moving tagged sand pieces from one end of the
 * row to the other as the camera moves. Awake collects the pieces, looks up atlas indices for the
 * sand textures and stores each piece's half-width. UpdateLayer, called by StadionBackground with
 * the camera shift and a boundary x, moves pieces that fall behind that boundary. Wrapped pieces
 * take the sprite at txIndexSand[0], which the pit setters switch.
 */
using UnityEngine;

public class StadionForwardRoad : MonoBehaviour, IBackgroundLayer
{
	#region Editor values
	
	public Texture pitTexture;
	
	public Texture[] txSand;
    
    public Texture[] txStone;
	
	#endregion
	
	private int[] txIndexSand;
	
	private Transform[] sand;
	
	private float[] lengthSand;
    
	private float[] lengthStoneA;
	private float[] lengthStoneB;
	private float[] lengthStoneC;
	
	private Vector3 pos; //буфер
	
	#region Properties
	
	public static StadionForwardRoad Instance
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
		Instance = this;
		Pit = false;
		
		useGUILayout = false;
		
		//песок
		GameObject[] objSand = GameObject.FindGameObjectsWithTag("StadionSand");
		sand = new Transform[objSand.Length];
		for (int i = 0; i < objSand.Length; i++) 
			sand[i] = objSand[i].transform;
		
		// The atlas comes from the first exSprite under this object, so every sand texture name
		// must be found in that atlas.
		exAtlas atlas = base.GetComponentInChildren<exSprite>().atlas;
		
		int l = txSand.Length;
		txIndexSand = new int[l];
		for (int i = 0; i < l; i++)
			txIndexSand[i] = atlas.GetIndexByName(txSand[i].name);		
		
		l = txStone.Length;
		
		l = sand.Length;
		lengthSand = new float[l];
		for (int i = 0; i < l; i++)
		{
			exSprite spr = sand[i].GetComponent<exSprite>();
			// Half of the scaled width, so the centre plus or minus lengthSand[i] gives the
			// piece's edges.
			lengthSand[i] = spr.width * spr.scale.x * 0.5f;
		}
	}
	
	#endregion
	
	public void InitPos()
	{
		//минимум слоя дорог
		float px = 999999;
		int l;
		
		//песок
		l = sand.Length;
		for (int i = 0; i < l; i++)
		{
			if(px > sand[i].position.x)
				px = sand[i].position.x;
		}
		
		// Shifts all pieces by the same amount along their own axes, which keeps their spacing.
		// With no rotation, the leftmost centre ends at -10; for example, a piece at 35 moves by
		// -45.
		for (int i = 0; i < l; i++)
		  	sand[i].Translate(-px - 10f, 0, 0);
	}
	
	public void UpdateLayer(float dx, float px)
    {
        if (dx > 0)
        {
            MoveForward(sand, txIndexSand, lengthSand, px);
        }
        else if (dx < 0)
        {
            MoveBack(sand, txIndexSand, lengthSand, px);
        }
    }
	
	/// <summary>
	/// Only changes the stored index, which pieces take as they wrap; sprites already placed keep
	/// their look, while ForceSetPit also redraws every piece.
	/// </summary>
	public void SetPit(bool pit)
	{
		Pit = pit;
		exAtlas atlas = sand[0].GetComponent<exSprite>().atlas;
		txIndexSand[0] = atlas.GetIndexByName(pit? pitTexture.name: txSand[0].name);		
	}
	
	public void ForceSetPit(bool pit)
	{
		Pit = pit;
		exAtlas atlas = sand[0].GetComponent<exSprite>().atlas;
		// This does the same index update as SetPit. Then every piece is given that sprite and its
		// shared mesh is passed to ForceUpdateMesh, so the change does not wait for wrapping.
		txIndexSand[0] = atlas.GetIndexByName(pit? pitTexture.name: txSand[0].name);		
		
		foreach(Transform t in sand)
		{
			exSprite spr = t.GetComponent<exSprite>();
			
			spr.SetSprite(spr.atlas, txIndexSand[0], false);
			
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
            // Example: with a boundary of 90, a piece at 85 with half-width 4 has its right edge
            // at 89 and wraps. If the rightmost edge is 120, the piece is recentred at 124,
            // touching with no gap.
            if (pos.x + length[i] < px)
            {                
                float right = FindRight(obj, length);
				exSprite spr = obj[i].GetComponent<exSprite>();
				spr.SetSprite(spr.atlas, index[0], false);
				
				pos.x = right + length[i];
            }
            obj[i].position = pos;
        }
    }
	
	private void MoveBack(Transform[] obj, int[] index, float[] length, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            // This mirrors MoveForward: a piece wraps once its left edge is right of px. It is
            // written back before the next piece searches for the left end.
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
        // Unlike the back road, no inset is applied here or in FindLeft, so wrapped pieces meet
        // edge to edge.
        return right;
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
        return left;
	}
}
