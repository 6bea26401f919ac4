/*
 * Scrolls the stadium stands as rows that wrap around while the camera moves: seating sections
 * with spectators, arches, columns and flags. Start gathers the tagged objects and measures each
 * seating section's extent from its child sprites. It also gives the arches random sprites and
 * derives the fixed spacing of arches, columns and flags from pairs of named objects. UpdateLayer,
 * called with the camera shift and a boundary x, moves whichever groups the QualityEnabler flags
 * allow and refreshes a section's spectator each time the section wraps. InitPos and UpdateLayer
 * rely on the arrays filled in Start.
 */
using UnityEngine;
using System;

public class StadionSeatingPlace : MonoBehaviour, IBackgroundLayer
{
	#region Private fields
	
	/// <summary>
	/// Arch sprite names, drawn at random; a name listed more than once is picked more often.
	/// </summary>
	private static readonly string[] ARCH = new string[] { "arch_1", "arch_2", "arch_3", 
		"arch_4", "arch_5", "arch_5", "arch_5", "arch_5", "arch_5", "arch_5" };
		
	/// <summary>
	/// Spectator placement relative to a section's pivot. It is measured once from the first
	/// section's sprite and shared by all sections.
	/// </summary>
	private float offset_x;
	private float offset_y;
	
	private Transform[] seating;
	
	private Transform[] arch;
	private Transform[] column;
	private Transform[] flag;
	
	private exSprite[] spr;
	private int[] imgIx;
	
	private float[] lengthSeating;
	
	/// <summary>
	/// Distance from each section's pivot to its left and right outer edges. These can differ
	/// because sections are measured from their child sprites.
	/// </summary>
	private float[] leftSeating;
	private float[] rightSeating;
	
	/// <summary>
	/// Half the spacing between the first two arches, columns or flags; also used as the half-width
	/// when rows wrap.
	/// </summary>
	private float lengthArch;
	private float lengthColumn;
	private float lengthFlag;
	
	private Vector3 pos; // буфер
	
	#endregion
	
	#region Static properties
	
	public static StadionSeatingPlace Instance
	{
		get; private set;
	}
	
	#endregion
	
    #region Publick methods
	
	#region Unity methods
	
	private void Awake()
	{
		useGUILayout = false;	
		
		Instance = this;
	}
	
	#endregion
	
	public void SetColumnVisible(bool visible)
	{
		// Columns and flags stay hidden whenever seating decoration is disabled, whatever the
		// value of visible.
		foreach(Transform t in flag)
			t.GetComponent<exSprite>().enabled = (!QualityEnabler.EnableSeatingDecoration)? false: visible;	
		
		foreach(Transform t in column)
			t.GetComponent<exSprite>().enabled = (!QualityEnabler.EnableSeatingDecoration)? false: visible;	
	}
	
	public void SetArchVisible(bool visible)
	{
		foreach(Transform t in arch)
			t.GetComponent<exSprite>().enabled = visible;	
	}
	
	/// <summary>
	/// Первоначальное расположение объкетов
	/// </summary>
	public void InitPos()
	{
		//минимум слоя дорог
		float px = 999999;
		//минимум слоя зрителей
		float sx = 999999;
		int l;
		
		//арки
		if (QualityEnabler.EnableSeatingPlace)
		{
			l = arch.Length;
			for (int i = 0; i < l; i++) 
				if (px > arch[i].position.x) 
					px = arch[i].position.x;
		
			//зрители
			l = seating.Length;
			for (int i = 0; i < l; i++) 
				if (sx > seating[i].position.x) 
					sx = seating[i].position.x;
		}
		
		// px collects one minimum over arches, columns and flags together, so these three rows
		// move by the same amount and keep their relative spacing. Seating uses its own minimum,
		// sx.
		if (QualityEnabler.EnableSeatingDecoration)
		{
			l = column.Length;
			for (int i = 0; i < l; i++) 
				if (px > column[i].position.x) 
					px = column[i].position.x;

			l = flag.Length;
			for (int i = 0; i < l; i++) 
				if (px > flag[i].position.x) 
					px = flag[i].position.x;
		}
		
		
		// With no rotation, the leftmost object of each group lands at x = -10. With both flags
		// off, nothing moves.
		if (QualityEnabler.EnableSeatingPlace)
		{
			l = arch.Length;
			for (int i = 0; i < l; i++) 
				arch[i].Translate(-px - 10f, 0, 0);
			
			l = seating.Length;
			for (int i = 0; i < l; i++) 
				seating[i].Translate(-sx - 10f, 0, 0);
		}
		
		if (QualityEnabler.EnableSeatingDecoration)
		{
			l = column.Length;
			for (int i = 0; i < l; i++) 
				column[i].Translate(-px - 10f, 0, 0);

			l = flag.Length;
			for (int i = 0; i < l; i++) 
				flag[i].Translate(-px - 10f, 0, 0);
		}
	}
	
	private void Start()
	{
		//зрители
		GameObject[] objSeating = GameObject.FindGameObjectsWithTag("StadionSeating");
		seating = new Transform[objSeating.Length];
		
		lengthSeating = new float[seating.Length];
		leftSeating = new float[seating.Length];
		rightSeating = new float[seating.Length];
		
		exSprite s = objSeating[0].GetComponent<exSprite>();
		// Example: a sprite 8 wide at scale 1 gives offset_x of -3.5, so spectators sit 3.5 units
		// left of the section pivot and half the sprite height below it.
		offset_x = -0.5f * s.width * s.scale.x + 0.5f;
		offset_y = -0.5f * s.height * s.scale.y;
		
		for (int i = 0; i < objSeating.Length; i++) 
		{
			float left, right;
			
			seating[i] = objSeating[i].transform;
			
			left = float.MaxValue;
			right = float.MinValue;
			
			// GetComponentsInChildren also returns the section's own sprite, so the extent covers
			// the whole section.
			foreach (exSprite spr in seating[i].GetComponentsInChildren<exSprite>()) 
			{
				//границы под зрителей
				float x = spr.transform.position.x;
				float length = spr.width * spr.scale.x * 0.5f;
				
				//правая точка
				if(x + length > right)
					right = x + length;
				
				//левая точка
				if(x - length < left)
					left = x - length;
			}
			
			if(seating[i].name == "seat_00")
				right -= 0.85f;
			
			// Example: a pivot at 10 with sprites spanning 4 to 18 gives leftSeating 6,
			// rightSeating 8 and lengthSeating 14.
			rightSeating[i] = right - seating[i].transform.position.x;
			leftSeating[i] = seating[i].transform.position.x - left;
			
			lengthSeating[i] = right - left;
			
			AddSpectator(seating[i]);
		}
		
		//арки
		GameObject[] objArch = GameObject.FindGameObjectsWithTag("StadionArch");
		arch = new Transform[objArch.Length];
		for (int i = 0; i < objArch.Length; i++) 
			arch[i] = objArch[i].transform;
		
		//колонки
		GameObject[] objColumn = GameObject.FindGameObjectsWithTag("StadionColumn");
		column = new Transform[objColumn.Length];
		for (int i = 0; i < objColumn.Length; i++) 
			column[i] = objColumn[i].transform;
		
		//флаги
		GameObject[] objFlag = GameObject.FindGameObjectsWithTag("StadionFlag");
		flag = new Transform[objFlag.Length];
		for (int i = 0; i < objFlag.Length; i++) 
			flag[i] = objFlag[i].transform;
		
		spr = new exSprite[arch.Length];
		
		exAtlas atlas = arch[0].GetComponent<exSprite>().atlas;
		imgIx = new int[ARCH.Length];
		for (int i = 0; i < ARCH.Length; i++)
			imgIx[i] = atlas.GetIndexByName(ARCH[i]);
		
		for (int i = 0; i < arch.Length; i++) 
		{
			spr[i] = arch[i].GetComponent<exSprite>();
			spr[i].SetSprite(atlas, imgIx[UnityEngine.Random.Range(0, ARCH.Length - 1)], false);
		}
		
		// These objects must exist under these names. Halving the distance between the first two
		// gives the half-spacing; for example, arches at 0 and 12 give 6.
		lengthArch = 0.5f * (GameObject.Find("arch_01").transform.position.x - GameObject.Find("arch_00").transform.position.x);
		lengthColumn = 0.5f * (GameObject.Find("column_01").transform.position.x - GameObject.Find("column_00").transform.position.x);
		lengthFlag = 0.5f * (GameObject.Find("flag_01").transform.position.x - GameObject.Find("flag_00").transform.position.x);
	}
	
	/// <summary>
    /// Обновить слой
    /// </summary>
    /// <param name="dx">сдвиг по x</param>
    /// <param name="px">позиция спрайта за границей</param>
    public void UpdateLayer(float dx, float px)
    {
        if (dx > 0)
        {
            if (QualityEnabler.EnableSeatingPlace)
            {
                // Seating and arches move only when EnableSeatingPlace is on, and columns and
                // flags only when EnableSeatingDecoration is on. A disabled group stays where it
                // is.
                MoveForwardSpectators(seating, px);
                MoveForward(arch, imgIx, lengthArch, px);
            }
            if (QualityEnabler.EnableSeatingDecoration)
            {
                MoveForward(column, lengthColumn, px, true);
                MoveForward(flag, lengthFlag, px);
            }
        }
        else if (dx < 0)
        {
            if (QualityEnabler.EnableSeatingPlace)
            {
                MoveBackSpectators(seating, px);
                MoveBack(arch, imgIx, lengthArch, px);
            }
            if (QualityEnabler.EnableSeatingDecoration)
            {
                MoveBack(column, lengthColumn, px);
                MoveBack(flag, lengthFlag, px);
            }
        }
    }
    #endregion
	
    #region Private methods
    
	/// <summary>
    /// Двигать спрайт вперед
    /// </summary>
    private void MoveForward(Transform[] obj, int[] index, float length, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            // length is a local copy. After a wrap it holds the new sprite's half-width for the
            // remaining arches in this call, while lengthArch is left unchanged for the next
            // frame.
            if (pos.x + length < px)
            {                
                // The rightmost edge is computed with the current length for every arch, not with
                // each arch's own width.
                float right = FindRight(obj, length);
                int newIndex = index[UnityEngine.Random.Range(0, index.Length - 1)];
                exSprite sp = obj[i].GetComponent<exSprite>();
                sp.SetSprite(sp.atlas, newIndex, false);
                length = sp.width * sp.scale.x * 0.5f;
                pos.x = right + length;
            }
            obj[i].position = pos;
        }
    }
	
	private void MoveForward(Transform[] obj, float length, float px, bool cn = false)
    {        
        int l = obj.Length;        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            
            if (pos.x + length < px)
            {                
                // Columns and flags share one spacing, so a wrapped one lands one half-spacing
                // past the rightmost edge, which is one full spacing after the rightmost centre.
                float right = FindRight(obj, length);
				
				pos.x = right + length;
            }
			
            obj[i].position = pos;
        }
    }
	
	private void MoveForwardSpectators(Transform[] obj, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            // A section wraps once its right edge passes behind px. It is placed so that its left
            // edge meets the right edge of the current rightmost section.
            if (pos.x + rightSeating[i] < px)
            {                
                int index = FindRightSeating();
				// Example: a rightmost pivot at 50 with rightSeating 8 gives an edge at 58, so a
				// section with leftSeating 6 is centred at 64.
				pos.x = seating[index].position.x + rightSeating[index] + leftSeating[i];
				//новый зритель
				AddSpectator(obj[i]);
            }
            obj[i].position = pos;
        }
    }
    
    /// <summary>
    /// Двигать спрайт назад
    /// </summary>
    private void MoveBack(Transform[] obj, int[] index, float length, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            
            if (pos.x - length > px)
            {
                float left = FindLeft(obj, length);
                int newIndex = index[UnityEngine.Random.Range(0, index.Length - 1)];
                exSprite sp = obj[i].GetComponent<exSprite>();
                sp.SetSprite(sp.atlas, newIndex, false);
                length = sp.width * sp.scale.x * 0.5f;
                pos.x = left - length;
            }
            
			
			obj[i].position = pos;
        }
    }
	
	private void MoveBack(Transform[] obj, float length, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
			
            if (pos.x - length > px)
            {
                float left = FindLeft(obj, length);
				pos.x = left - length;
            }
			
            obj[i].position = pos;
        }
    }
	
	private void MoveBackSpectators(Transform[] obj, float px)
    {        
        int l = obj.Length;
        
        for (int i = 0; i < l; i++)
        {
            pos = obj[i].position;
            if (pos.x - leftSeating[i] > px)
            {               
                int index = FindLeftSeating();
				// This mirrors the forward case: the section's right edge meets the leftmost
				// section's left edge. For example, a leftmost pivot at 0 with leftSeating 6, and
				// rightSeating[i] of 8, gives -14.
				pos.x = seating[index].position.x - leftSeating[index] - rightSeating[i];
				//новый зитель
				AddSpectator(obj[i]);
            }
            obj[i].position = pos;
        }
    }
	
	/// <summary>
    /// Найти самый правый спрайт
    /// </summary>
    private float FindRight(Transform[] obj, float length)
    {
        float right = obj[0].position.x + length;
        
        int l = obj.Length;
        float r;
        for (int i = 1; i < l; i++)
        {
            r = obj[i].position.x + length;
            if (right < r) right = r;
        }
        return right;
    }
    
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
	
	private float FindLeft(Transform[] obj, float length)
    {
        float left = obj[0].position.x - length;
        int l = obj.Length;
        float r;
        for (int i = 1; i < l; i++)
        {
            r = obj[i].position.x - length;
            if (left > r) left = r;
        }
        return left;
    }
	
	/// <summary>
	/// Позиция самого правого отрезка зрителей
	/// </summary>
	private int FindRightSeating()
	{
		// Returns an index, not a coordinate. On ties the lowest index wins, because only strictly
		// greater edges replace it.
		float v = seating[0].position.x + rightSeating[0];
		int index = 0;
		
		for (int i = 1; i < seating.Length; i++) 
		{
			if(seating[i].position.x + rightSeating[i] > v)
			{
				v = seating[i].position.x + rightSeating[i];
				index = i;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Позиция самого левого отрезка зрителей
	/// </summary>
	private int FindLeftSeating()
	{
		float v = seating[0].position.x - leftSeating[0];
		int index = 0;
		
		for (int i = 1; i < seating.Length; i++) 
		{
			if(seating[i].position.x - leftSeating[i] < v)
			{
				v = seating[i].position.x - leftSeating[i];
				index = i;
			}
		}
		
		return index;
	}
	
	/// <summary>
	///  Сделать одного зрителя дочерним
	/// </summary>
	private void AddSpectator(Transform seatPlace)
	{
		// With spectator objects disabled, the section is left as it is.
		if (!QualityEnabler.EnableSeatingObjects)
			return;
		
		// The first spectator found under the section is returned to the pool before a new one is
		// taken.
		SpectatorScene spect = seatPlace.GetComponentInChildren<SpectatorScene>();
		
		if (spect != null)
			SpectatorManager.GetInstance().ReturnSpectatorScene(spect);
		
		spect = SpectatorManager.GetInstance().GetSpectatorScene();
		
		spect.transform.parent = seatPlace;

		// Converting to Vector2 drops z, so the spectator keeps its own z and is offset only in x
		// and y.
		Vector2 pos = seatPlace.position;
		spect.transform.position = new Vector3(pos.x + offset_x, pos.y + offset_y, 
			spect.transform.position.z);
	}
	
	#endregion
}
